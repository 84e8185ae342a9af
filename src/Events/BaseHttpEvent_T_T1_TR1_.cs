/*
 * Typed base for HTTP events. A subclass supplies a struct code value, and the byte Code and its
 * name are derived from it. ProcessResponse packs a response and a changed-properties DTO into a
 * CustomHttpEventData tagged with that code. OnEventHandler is a public delegate slot for
 * subscribers to the typed response.
 */
using System;
using Obravel.ByteParser.Types;
using Obravel.Protocol.BaseNetwork;
using Obravel.Protocol.Http.RequestAndResponse;
using Obravel.Protocol.RequestAndResponse;

namespace Obravel.Protocol.Http.Events
{
    public abstract class BaseHttpEvent<T, T1, TR1> : BaseHttpEvent
        where T : IBaseResponse, new()
        where T1 : struct
        where TR1 : IBaseDTO, new()
    {
        public CustomEventHandler<T> OnEventHandler;

        protected abstract T1 CodeType { get; }

        public override byte Code
        {
            // CodeType is boxed and converted through IConvertible, so a value outside 0–255
            // throws OverflowException.
            get { return Convert.ToByte(CodeType); }
        }

        public override string CodeName
        {
            get { return CodeType.ToString(); }
        }

        public CustomHttpEventData ProcessResponse(T dataContract, TR1 changePropertiesDTO)
        {
            return new CustomHttpEventData(Code, dataContract, changePropertiesDTO);
        }
    }
}
