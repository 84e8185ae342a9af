/*
 * Error codes for rejected request headers and rejected request models.
 */
namespace Obravel.Protocol.Http.Enums
{
    public enum HttpErrorCode
    {
        InvalidRequestHeaders = 32668,
        InvalidRequestModel = 32667
    }
}
