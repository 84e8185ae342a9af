/*
 * Generic base for HTTP operations that ties a request type, a response type, enum-like code and
 * error-code types and a changed-properties DTO type together. Incoming requests go to the public
 * sync or async handler delegates, and their typed results are widened to the base interfaces the
 * non-generic base works with.
 */
using System;
using System.Threading.Tasks;
using Obravel.ByteParser.Types;
using Obravel.Logger;
using Obravel.Protocol.CustomOperations;
using Obravel.Protocol.Http.Interfaces;
using Obravel.Protocol.Http.RequestAndResponse;
using Obravel.Protocol.RequestAndResponse;

namespace Obravel.Protocol.Http.Operations
{
	/// <summary>
	/// Code and ErrorCode go through Convert, so a T1 value outside byte range or a T2 value
	/// outside short range throws OverflowException.
	/// </summary>
	public abstract class BaseHttpOperation<T, TR, T1, T2, TR1> : BaseHttpOperation
		where T : BaseHttpRequest
		where TR : BaseHttpResponse, new()
		where T1 : struct
		where T2 : struct
		where TR1 : IBaseDTO, new()
	{
		protected BaseHttpOperation()
		{}

		protected abstract T1 CodeType { get; }
		protected abstract T2 ErrorCodeType { get; }

		public override byte Code => Convert.ToByte(CodeType);
		public override string CodeName => CodeType.ToString();
		public override short ErrorCode => Convert.ToInt16(ErrorCodeType);
		public override string ErrorCodeName => ErrorCodeType.ToString();

		protected byte ParameterKey { get; set; }

		public OperationRequestHandler<T, TR, TR1> OnRequestHandler;
		public OperationRequestAsyncHandler<T, Task<Tuple<TR, TR1>>> OnRequestAsyncHandler;

		protected virtual void OnResponseInner(TR response, ISessionPersistence sessionPersistence){}

		public override Type RequestType()
		{
			return typeof(T);
		}

		protected override IOperationResponse ResponseInstance()
		{
			return new CustomHttpOperationResponse();
		}

		protected override IBaseDTO DefaultChangedProperties()
		{
			// Gives null when TR1 is a reference type, otherwise a boxed default struct.
			return default(TR1);
		}

		protected override IBaseResponse RequestHandler(IBaseRequest request, IPeer peer, out IBaseDTO changePropertiesDTO)
		{
			TR1 changedProperties;
			// The cast throws InvalidCastException if the request is not a T.
			var resp = OnRequestHandler((T) request, peer, out changedProperties);
			changePropertiesDTO = changedProperties;

			return resp;
		}

		protected override async Task<Tuple<IBaseResponse, IBaseDTO>> RequestHandlerAsync(IBaseRequest request, IPeer peer)
		{
			return ConvertTuple(await OnRequestAsyncHandler((T)request, peer));
		}

		private static Tuple<IBaseResponse, IBaseDTO> ConvertTuple(Tuple<TR, TR1> handlerResult)
		{
			// Tuple<TR, TR1> cannot be cast to Tuple<IBaseResponse, IBaseDTO>, so a new tuple is
			// built from its items.
			return new Tuple<IBaseResponse, IBaseDTO>(handlerResult.Item1, handlerResult.Item2);
		}
	}
}
