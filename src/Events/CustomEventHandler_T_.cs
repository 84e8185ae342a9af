/*
 * Delegate taking one typed value; contravariant, so handlers for base types fit.
 */
namespace Obravel.Protocol.Http.Events
{
    public delegate void CustomEventHandler<in T>(T request);
}
