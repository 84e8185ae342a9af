/*
 * Typed operation base that binds a request type, a response type, code and error-code structs, a
 * session type and a changed-properties DTO type. The sync path casts the request to T, calls
 * OnRequestHandler, and returns its response along with the DTO from the out parameter. The async
 * path awaits OnRequestAsyncHandler and repacks its tuple into the base tuple types. Code and
 * ErrorCode are converted from the subclass-supplied struct values to byte and short.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Obravel.ByteParser.Types;
using Obravel.Protocol.CustomOperations;
using Obravel.Protocol.Http.Interfaces;
using Obravel.Protocol.Http.RequestAndResponse;
using Obravel.Protocol.RequestAndResponse;

namespace Obravel.Protocol.Http.Operations
{
    public abstract class BaseHttpOperation<T, TR, T1, T2, T3, TR1> : BaseHttpOperation
        where T : BaseHttpRequest
        where TR : BaseHttpResponse, new()
        where T1 : struct
        where T2 : struct
        where T3 : ISessionPersistence
        where TR1 : IBaseDTO, new()
    {
        public OperationRequestHandler<T, TR, TR1> OnRequestHandler;
        public OperationRequestAsyncHandler<T, Task<Tuple<TR, TR1>>> OnRequestAsyncHandler;

        protected abstract T1 CodeType { get; }

        public override byte Code
        {
            get { return Convert.ToByte(CodeType); }
        }

        public override string CodeName
        {
            get { return CodeType.ToString(); }
        }

        protected abstract T2 ErrorCodeType { get; }

        public override short ErrorCode
        {
            // Convert.ToInt16 throws OverflowException for values outside -32768 to 32767.
            get { return Convert.ToInt16(ErrorCodeType); }
        }

        public override string ErrorCodeName
        {
            get { return ErrorCodeType.ToString(); }
        }

        protected byte ParameterKey { get; set; }

        protected virtual void OnResponseInner(TR response, T3 sessionPersistence)
        {
        }

        protected virtual void OnResponseHeadersInner(
            Dictionary<string, string> headers, T3 sessionPersistence)
        {
        }

        public override Type RequestType()
        {
            return typeof(T);
        }

        protected override IOperationResponse ResponseInstance()
        {
            // This is the type that BaseHttpOperation.OnOperationRequest casts results to.
            return new CustomHttpOperationResponse();
        }

        protected override IBaseDTO DefaultChangedProperties()
        {
            // Returns null when TR1 is a class and a zero-initialized value when TR1 is a struct.
            return default(TR1);
        }

        protected override IBaseResponse RequestHandler(
            IBaseRequest request, IPeer peer, out IBaseDTO changePropertiesDTO)
        {
            TR1 changedProperties;
            // OnRequestHandler must be assigned and the request must be a T; otherwise the call or
            // the cast throws.
            var response = OnRequestHandler((T)request, peer, out changedProperties);

            changePropertiesDTO = changedProperties;
            return response;
        }

        protected override async Task<Tuple<IBaseResponse, IBaseDTO>> RequestHandlerAsync(IBaseRequest request, IPeer peer)
        {
            // OnRequestAsyncHandler must be assigned and must return a non-null tuple, or invoking
            // it or ConvertTuple throws.
            return ConvertTuple(await OnRequestAsyncHandler((T)request, peer));
        }

        private static Tuple<IBaseResponse, IBaseDTO> ConvertTuple(Tuple<TR, TR1> handlerResult)
        {
            return new Tuple<IBaseResponse, IBaseDTO>(handlerResult.Item1, handlerResult.Item2);
        }
    }
}
