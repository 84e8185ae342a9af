/*
 * Operation result sent back over HTTP. It adds a return code and a debug message to the shared
 * operation data, and orders members for data-contract serialization with the code and return code
 * required. Constructors either serialize response and changed DTOs into Parameters or take a
 * prebuilt parameter map.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Obravel.Protocol.RequestAndResponse;

namespace Obravel.Protocol.Http.RequestAndResponse
{
    [DataContract]
    public class CustomHttpOperationResponse : CustomHttpOperation, IOperationResponse
    {
        public CustomHttpOperationResponse()
        {
        }

        public CustomHttpOperationResponse(byte operationCode)
            : base(operationCode)
        {
        }

        public CustomHttpOperationResponse(byte operationCode, IBaseResponse dataContract)
            : base(operationCode, dataContract)
        {
        }

        public CustomHttpOperationResponse(byte operationCode, IBaseResponse dataContract, ByteParser.Types.IBaseDTO changedDataContract)
            : base(operationCode, dataContract, changedDataContract)
        {
        }

        public CustomHttpOperationResponse(byte operationCode, short returnCode, Dictionary<byte, List<byte>> parameters)
            : base(operationCode, parameters)
        {
            ReturnCode = returnCode;
        }

        /// <summary>
        /// Without an explicit return code the response gets 0, which is one of the two codes for
        /// which BaseHttpOperation attaches response headers.
        /// </summary>
        public CustomHttpOperationResponse(byte operationCode, Dictionary<byte, List<byte>> parameters)
            : this(operationCode, 0, parameters)
        {
        }

        #region Overrides of CustomHttpOperation

        [DataMember(Order = 0, IsRequired = true)]
        public override byte OperationCode { get; set; }

        /// <summary>
        /// Stays 0 unless a constructor or caller sets it, which counts as success for header
        /// attachment.
        /// </summary>
        [DataMember(Order = 1, IsRequired = true)]
        public short ReturnCode { get; set; }

        [DataMember(Order = 2, IsRequired = false)]
        public override Dictionary<byte, List<byte>> Parameters { get; set; }

        [DataMember(Order = 3, IsRequired = false)]
        public string DebugMessage { get; set; }

        #endregion
    }
}
