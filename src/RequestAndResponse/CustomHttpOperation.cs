/*
 * Shared core of HTTP operation responses and event data: an operation code, a byte-keyed map of
 * serialized payloads, and optional headers. A response DTO is stored under ResponseParamKey and a
 * changed-properties DTO under ChangedPropertiesDTOParamKey, each as the byte list produced by
 * ToBytes. The Get methods read a key back and turn its bytes into the requested type with
 * ToDataType.
 */
using System.Collections.Generic;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.ByteParser.Types;
using Obravel.Protocol.Http.Helpers;
using Obravel.Protocol.RequestAndResponse;

namespace Obravel.Protocol.Http.RequestAndResponse
{
    public abstract class CustomHttpOperation
    {
        public abstract byte OperationCode { get; set; }
        public abstract Dictionary<byte, List<byte>> Parameters { get; set; }

        protected CustomHttpOperation()
        {
        }

        protected CustomHttpOperation(byte operationCode)
        {
            // Sets the abstract property, so the subclass override's storage receives the value
            // during base construction.
            OperationCode = operationCode;
        }

        protected CustomHttpOperation(byte operationCode, IBaseResponse dataContract)
            : this(operationCode)
        {
            SetParameters(dataContract);
        }

        protected CustomHttpOperation(byte operationCode, IBaseResponse dataContract, IBaseDTO changedDataContract)
            : this(operationCode, dataContract)
        {
            // Runs after the response is stored, so both keys can be present; a null changed DTO
            // leaves only the response.
            AddToParameters(changedDataContract);
        }

        protected CustomHttpOperation(byte operationCode, Dictionary<byte, List<byte>> parameters)
            : this(operationCode)
        {
            Parameters = parameters;
        }

        public Dictionary<string, string> Headers { get; set; }

        public void SetParameters<T>(T dataContract) where T : IBaseResponse
        {
            AddTo(dataContract, Constants.ResponseParamKey);
        }

        public void AddToParameters<T>(T dataContract) where T : IBaseDTO
        {
            AddTo(dataContract, Constants.ChangedPropertiesDTOParamKey);
        }

        private void AddTo<T>(T dataContract, byte key) where T : IBaseDTO
        {
            // A null payload is skipped, so Parameters stays null if nothing was ever added. For a
            // struct T this check is never true.
            if (dataContract == null)
                return;

            if (Parameters == null)
                Parameters = new Dictionary<byte, List<byte>>();

            // Serializes by the runtime type rather than T. Dictionary.Add throws if the key
            // already exists, so each payload kind can be added only once per instance.
            Parameters.Add(key, new List<byte>(dataContract.ToBytes(dataContract.GetType())));
        }

        public T GetResponseFromParameters<T>() where T : IBaseResponse
        {
            return GetFromParameters<T>(Constants.ResponseParamKey);
        }

        public T GetChangedFromParameters<T>() where T : IBaseDTO
        {
            return GetFromParameters<T>(Constants.ChangedPropertiesDTOParamKey);
        }

        private T GetFromParameters<T>(byte key) where T : IBaseDTO
        {
            List<byte> bytesList;
            // A null map, a missing key or a null list falls back to an empty byte array, and that
            // empty array is still passed to ToDataType.
            return (Parameters != null && Parameters.TryGetValue(key, out bytesList) && bytesList != null
                ? bytesList.ToArray()
                : new byte[] { }).ToDataType<T>();
        }
    }
}
