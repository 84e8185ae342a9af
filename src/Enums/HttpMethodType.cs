/*
 * Byte-backed enum of the four HTTP verbs an operation can declare.
 */
namespace Obravel.Protocol.Http.Enums
{
    public enum HttpMethodType : byte
    {
        Get,
        Post,
        Put,
        Delete
    }
}
