/*
 * Abstract request and response DTO bases. Every HTTP request reports itself valid with a null
 * error message, so request content is never rejected at this level.
 */
using Obravel.ByteParser.Types;
using Obravel.Protocol.RequestAndResponse;

namespace Obravel.Protocol.Http.RequestAndResponse
{
    public abstract class BaseHttpRequest : BaseDTO, IBaseRequest
    {
        public bool IsValid
        {
            get { return true; }
        }

        public string GetErrorMessage()
        {
            return null;
        }
    }

    public abstract class BaseHttpResponse : BaseDTO, IBaseResponse
    {
    }
}
