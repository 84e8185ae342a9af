/*
 * Base for HTTP operations. A subclass declares its verb, its controller and route, and the header
 * names it needs on requests and adds to responses. IsValidHeaders checks an incoming header
 * dictionary against the required names and hands value checks for known names to the server peer.
 * After the base operation runs, OnOperationRequest or its async form casts the result to
 * CustomHttpOperationResponse. For return codes 0 or 1 it attaches headers from
 * GetResponseHeaders; any other code gets none.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Obravel.Logger;
using Obravel.Protocol.CustomOperations;
using Obravel.Protocol.Http.Enums;
using Obravel.Protocol.Http.Helpers;
using Obravel.Protocol.Http.RequestAndResponse;
using Obravel.Protocol.RequestAndResponse;
using CustomHttpOperationResponse = Obravel.Protocol.Http.RequestAndResponse.CustomHttpOperationResponse;

namespace Obravel.Protocol.Http.Operations
{
    public abstract class BaseHttpOperation : BaseOperation
    {
        public abstract HttpMethodType HttpMethod { get; }

        protected abstract string ControllerName { get; }
        protected abstract string RouteName { get; }
        protected abstract bool IsConcurred { get; }

        private IList<string> _requiredRequestHeaders;

        protected abstract IEnumerable<string> RequiredRequestHeadersEnumerable { get; }

        public IList<string> RequiredRequestHeaders
        {
            // Built on first read and cached, so the subclass enumerable is walked once; later
            // changes to it are not seen. The response-header list below works the same way.
            get { return _requiredRequestHeaders ?? (_requiredRequestHeaders = new List<string>(RequiredRequestHeadersEnumerable)); }
        }

        private IList<string> _requiredResponseHeaders;

        protected abstract IEnumerable<string> RequiredResponseHeadersEnumerable { get; }

        public IList<string> RequiredResponseHeaders
        {
            get { return _requiredResponseHeaders ?? (_requiredResponseHeaders = new List<string>(RequiredResponseHeadersEnumerable)); }
        }

        /// <summary>
        /// Joins controller and route with a slash; for example, "users" and "login" give
        /// "users/login".
        /// </summary>
        public string GetCanonicalUrl
        {
            get { return string.Format("{0}/{1}", ControllerName, RouteName); }
        }

        protected Dictionary<string, string> GetResponseHeaders(IServerPeer serverPeer)
        {
            // Returns null rather than an empty dictionary when nothing is required, so callers
            // must accept null Headers.
            if (RequiredResponseHeaders.Count == 0)
                return null;

            var headers = new Dictionary<string, string>(RequiredResponseHeaders.Count);

            // Only the X header gets a value, from the peer's UpdateHeaderX. Any other name is
            // logged and left out, so the result can hold fewer entries than the list. A duplicate
            // X entry makes Dictionary.Add throw ArgumentException.
            foreach (var responseHeader in RequiredResponseHeaders)
                if (responseHeader == Constants.HeaderX)
                    headers.Add(Constants.HeaderX, serverPeer.UpdateHeaderX());
                else Log.w("Header '{0}' not set", responseHeader);

            return headers;
        }
        public CustomHttpOperationResponse OnOperationRequest(
            IBaseRequest request,
            IServerPeer serverPeer)
        {
            // The cast throws InvalidCastException unless the base returns a
            // CustomHttpOperationResponse.
            var result = (CustomHttpOperationResponse)base.OnOperationRequest(request, serverPeer);

            // Only codes 0 and 1 get response headers. Any other code clears Headers, so
            // UpdateHeaderX is not called for those results.
            if (result.ReturnCode == 0 || result.ReturnCode == 1)
                result.Headers = GetResponseHeaders(serverPeer);
            else result.Headers = null;

            return result;
        }

        public async Task<CustomHttpOperationResponse> OnOperationAsyncRequest(IBaseRequest request, IServerPeer serverPeer)
        {
            // Same flow as OnOperationRequest, but awaits the base async path before checking the
            // return code.
            var result = (CustomHttpOperationResponse)await base.OnOperationRequestAsync(request, serverPeer);

            if (result.ReturnCode == 0 || result.ReturnCode == 1)
                result.Headers = GetResponseHeaders(serverPeer);
            else result.Headers = null;

            return result;
        }
        public bool IsValidHeaders(IDictionary<string, string> headers, IServerPeer serverPeer)
        {
            // Walks the required names in order and stops at the first failure, so each call logs
            // at most one problem. Headers not in the list are ignored, and an empty list accepts
            // any dictionary. Whether name lookup is case-sensitive depends on the comparer of the
            // caller's dictionary.
            foreach (var requiredRequestHeader in RequiredRequestHeaders)
            {
                string value;
                if (!headers.TryGetValue(requiredRequestHeader, out value))
                {
                    Log.w("Header '{0}' required", requiredRequestHeader);
                    return false;
                }
                if (string.IsNullOrEmpty(value))
                {
                    Log.w("Header '{0}' is null or empty", requiredRequestHeader);
                    return false;
                }

                // Only X, X-APP-ID and X-APP-V have peer checks, and the switch matches names by
                // exact, case-sensitive comparison.
                switch (requiredRequestHeader)
                {
                    case Constants.HeaderX:
                        if (!serverPeer.IsValidHeaderX(value))
                        {
                            Log.w("Header '{0}' is not valid with value '{1}'", requiredRequestHeader, value);
                            return false;
                        }
                        break;
                    case Constants.HeaderX_APP_ID:
                        if (!serverPeer.IsValidAppId(value))
                        {
                            Log.w("Header '{0}' is not valid with value '{1}'", requiredRequestHeader, value);
                            return false;
                        }
                        break;
                    case Constants.HeaderX_APP_V:
                        if (!serverPeer.IsValidVersion(value))
                        {
                            Log.w("Header '{0}' is not valid with value '{1}'", requiredRequestHeader, value);
                            return false;
                        }
                        break;
                    // Other required names pass once they are present and non-empty; their values
                    // are logged, not checked.
                    default:
                        Log.w("Header '{0}' with value '{1}', not checked", requiredRequestHeader, value);
                        break;
                }
            }

            return true;
        }
    }
}
