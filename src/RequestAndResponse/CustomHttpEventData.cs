/*
 * Event payload holding an operation code and serialized parameters. It is marked for
 * data-contract serialization, with the code as the first, required member and the parameter map
 * optional. Its constructors defer to CustomHttpOperation, which serializes a response and an
 * optional changed-properties DTO into Parameters. Code aliases OperationCode, so the event
 * interface reads and writes the same value.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Obravel.Protocol.RequestAndResponse;

namespace Obravel.Protocol.Http.RequestAndResponse
{
    [DataContract]
    public class CustomHttpEventData : CustomHttpOperation, IEventData
    {
        public CustomHttpEventData()
        {
        }

        public CustomHttpEventData(byte operationCode)
            : base(operationCode)
        {
        }

        public CustomHttpEventData(byte operationCode, IBaseResponse dataContract)
            : base(operationCode, dataContract)
        {
        }

        public CustomHttpEventData(byte operationCode, IBaseResponse dataContract, ByteParser.Types.IBaseDTO changedDataContract)
            : base(operationCode, dataContract, changedDataContract)
        {
        }

        public CustomHttpEventData(byte operationCode, Dictionary<byte, List<byte>> parameters)
            : base(operationCode, parameters)
        {
        }

        #region Overrides of CustomHttpOperation

        [DataMember(Order = 0, IsRequired = true)]
        public override byte OperationCode { get; set; }

        [DataMember(Order = 1, IsRequired = false)]
        public override Dictionary<byte, List<byte>> Parameters { get; set; }

        #endregion

        #region Implementation of IEventData

        public byte Code
        {
            get { return OperationCode; }
            set { OperationCode = value; }
        }

        #endregion
    }
}
