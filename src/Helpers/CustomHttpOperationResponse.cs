/*
 * Carries one operation's result for HTTP transport: an operation code, a short return code, a
 * byte-keyed map of raw byte lists and an optional debug message. Typed payloads are written into
 * the map with ToBytes under one of two constant keys and read back from the same key with
 * ToDataType. Every constructor except the parameterless one chains to the single-byte
 * constructor, so the operation code is set before anything else.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using Obravel.Protocol.RequestAndResponse;
using Obravel.ByteParser.Types;
using Obravel.ByteParser.DataTypes;

namespace Obravel.Protocol.Http.Helpers
{
	/// <summary>
	/// КАК ПОЛЬЗОВАТЬСЯ:
	/// OperationCode - это CommandToController
	/// Parameters - это Response и Changed
	/// ReturnCode - это соответсвенно ReturnCode 
	/// Что бы использовать эти параметры им нужно присвоить соответствующий класс 
	/// CustomHttpOperationResponse operationResponse = new CustomHttpOperationResponse(ControllerCommand.LogIn, returnCode, parameters);
	/// CustomHttpOperationResponse operationResponse = new CustomHttpOperationResponse(ControllerCommand.LogIn, clientAccount); // ClientAccount становится в качестве Response + OperationCode в данном случае ставим сами
	/// или так
	/// CustomHttpOperationResponse operationResponse = new CustomHttpOperationResponse(); //В этом случае Response должен быть установлен через метод SetParameters();.
	/// </summary>
	[DataContract]
	public class CustomHttpOperationResponse : IOperationResponse
	{
		public CustomHttpOperationResponse() { }

		public CustomHttpOperationResponse(byte operationCode)
		{
			OperationCode = operationCode;
		}

		public CustomHttpOperationResponse(byte operationCode, IBaseResponse dataContract)
			: this(operationCode)
		{
			// A null response leaves Parameters null.
			SetParameters(dataContract);
		}

		public CustomHttpOperationResponse(byte operationCode, short returnCode, Dictionary<byte, List<byte>> parameters)
			: this(operationCode)
		{
			ReturnCode = returnCode;
			Parameters = parameters;
		}

		/// <summary>
		/// The return code defaults to 0 here.
		/// </summary>
		public CustomHttpOperationResponse(byte operationCode, Dictionary<byte, List<byte>> parameters)
			: this(operationCode, 0, parameters)
		{
		}

		#region Serialized fields

		[DataMember(Name = "OperationCode", Order = 0, IsRequired = true)]
		public byte OperationCode { get; set; }
		[DataMember(Name = "ReturnCode", Order = 1, IsRequired = true)]
		public short ReturnCode { get; set; }
		[DataMember(Name = "Parameters", Order = 2, IsRequired = false)]
		public Dictionary<byte, List<byte>> Parameters { get; set; }
		[DataMember(Name = "DebugMessage", Order = 3, IsRequired = false)]
		public string DebugMessage { get; set; }

		#endregion

		/// <summary>
		/// Headers has no DataMember attribute, so data contract serialization leaves it out.
		/// </summary>
		public Dictionary<string, string> Headers { get; set; }

		public void SetParameters<T>(T dataContract)
			where T : IBaseResponse
		{
			AddTo(dataContract, Constants.ResponseParamKey);
		}

		public void AddToParameters<T>(T dataContract)
			where T : IBaseDTO
		{
			AddTo(dataContract, Constants.ChangedPropertiesDTOParamKey);
		}

		private void AddTo<T>(T dataContract, byte key)
			where T : IBaseDTO
		{
			// A null payload adds nothing and does not create the map.
			if (dataContract == null)
			{
				return;
			}
			if (Parameters == null)
			{
				Parameters = new Dictionary<byte, List<byte>>();
			}
			// Dictionary.Add throws if the key is already present, so each key can be set only
			// once per instance. GetType() serializes the payload by its runtime type rather than
			// by T.
			Parameters.Add(key, new List<byte>(dataContract.ToBytes(dataContract.GetType())));
		}

		public T GetResponseFromParameters<T>()
			where T : IBaseResponse
		{
			return GetFromParameters<T>(Constants.ResponseParamKey);
		}

		public T GetChangedFromParameters<T>()
			where T : IBaseDTO
		{
			return GetFromParameters<T>(Constants.ChangedPropertiesDTOParamKey);
		}

		private T GetFromParameters<T>(byte key)
			where T : IBaseDTO
		{
			List<byte> bytes;
			byte[] datagram;
			// A missing map, a missing key or a null list all fall back to an empty byte array
			// before conversion.
			if (Parameters != null && Parameters.TryGetValue(key, out bytes) && bytes != null)
			{
				datagram = bytes.ToArray();
			}
			else
			{
				datagram = new byte[] { };
			}
			return datagram.ToDataType<T>();
		}

		public override string ToString()
		{
			// This counts entries, not bytes, so setting both a response and changed properties
			// prints Parameters=2.
			int parameters = Parameters != null ? Parameters.Count : 0;
			return string.Format("[OperationCode={0}, ReturnCode={1}, Parameters={2}]", OperationCode, ReturnCode, parameters);
		}
	}

}
