// Replacement of the maker's base protocol library, which is not to be had: only the members that
// src/ uses, with the operation pipeline worked out from its callers in src/.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Obravel.ByteParser.Types;
using Obravel.Logger;
using Obravel.Protocol.CustomEvents;
using Obravel.Protocol.RequestAndResponse;

namespace Obravel.Protocol.RequestAndResponse
{
    public interface IBaseRequest
    {
        bool IsValid { get; }

        string GetErrorMessage();
    }

    public interface IBaseResponse : IBaseDTO
    {
    }

    /// <summary>
    /// The reply that the operation pipeline fills in.
    /// </summary>
    public interface IOperationResponse
    {
        byte OperationCode { get; set; }
        short ReturnCode { get; set; }
        string DebugMessage { get; set; }

        void SetParameters<T>(T dataContract) where T : IBaseResponse;

        void AddToParameters<T>(T dataContract) where T : IBaseDTO;
    }

    public interface IEventData
    {
        byte Code { get; set; }
    }
}

namespace Obravel.Protocol.CustomOperations
{
    public interface IPeer
    {
    }

    public abstract class BaseOperation
    {
        public abstract byte Code { get; }
        public abstract string CodeName { get; }
        public abstract short ErrorCode { get; }
        public abstract string ErrorCodeName { get; }

        public abstract Type RequestType();

        protected abstract IOperationResponse ResponseInstance();

        protected abstract IBaseDTO DefaultChangedProperties();

        protected abstract IBaseResponse RequestHandler(IBaseRequest request, IPeer peer, out IBaseDTO changePropertiesDTO);

        protected abstract Task<Tuple<IBaseResponse, IBaseDTO>> RequestHandlerAsync(IBaseRequest request, IPeer peer);

        public IOperationResponse OnOperationRequest(IBaseRequest request, IPeer peer)
        {
            // With the sync handler nothing is awaited, so the task has already completed.
            return Process(request, peer, false).GetAwaiter().GetResult();
        }

        public Task<IOperationResponse> OnOperationRequestAsync(IBaseRequest request, IPeer peer)
        {
            return Process(request, peer, true);
        }

        /// <summary>
        /// An invalid request or a handler that throws gives ReturnCode = ErrorCode and a
        /// DebugMessage; otherwise the response and the changed DTO are stored in the reply.
        /// </summary>
        private async Task<IOperationResponse> Process(IBaseRequest request, IPeer peer, bool async)
        {
            var response = ResponseInstance();
            response.OperationCode = Code;

            if (!request.IsValid)
            {
                response.ReturnCode = ErrorCode;
                response.DebugMessage = request.GetErrorMessage();
                return response;
            }

            try
            {
                IBaseResponse result;
                IBaseDTO changed;
                if (async)
                {
                    var tuple = await RequestHandlerAsync(request, peer);
                    result = tuple.Item1;
                    changed = tuple.Item2;
                }
                else result = RequestHandler(request, peer, out changed);

                response.SetParameters(result);
                response.AddToParameters(changed ?? DefaultChangedProperties());
            }
            catch (Exception e)
            {
                Log.w("Operation '{0}' failed: {1}", CodeName, e.Message);
                response.ReturnCode = ErrorCode;
                response.DebugMessage = e.Message;
            }

            return response;
        }
    }
}

namespace Obravel.Protocol.CustomEvents
{
    public abstract class BaseEvent
    {
        public abstract byte Code { get; }
        public abstract string CodeName { get; }
    }
}

namespace Obravel.Protocol.BaseNetwork
{
    /// <summary>
    /// Actions kept under their byte code.
    /// </summary>
    public abstract class NetworkActions<T> where T : BaseEvent
    {
        private readonly Dictionary<byte, T> _actions = new Dictionary<byte, T>();

        public void Register(T action)
        {
            _actions.Add(action.Code, action);
        }

        /// <summary>
        /// Null when no action has the code.
        /// </summary>
        public T Find(byte code)
        {
            T action;
            _actions.TryGetValue(code, out action);
            return action;
        }
    }
}
