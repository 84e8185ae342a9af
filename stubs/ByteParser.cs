// Replacement of the maker's byte parser library, which is not to be had: only the members that
// src/ uses. A DTO's public properties go to bytes and back through System.Text.Json.
using System;
using System.Text.Json;

namespace Obravel.ByteParser.Types
{
    /// <summary>
    /// Marks every payload that is carried as bytes.
    /// </summary>
    public interface IBaseDTO
    {
    }

    public abstract class BaseDTO : IBaseDTO
    {
    }
}

namespace Obravel.ByteParser.DataTypes
{
    using Obravel.ByteParser.Types;

    public static class DataTypeExt
    {
        public static byte[] ToBytes(this IBaseDTO dto, Type type)
        {
            return JsonSerializer.SerializeToUtf8Bytes(dto, type);
        }

        /// <summary>
        /// An empty array decodes to default(T).
        /// </summary>
        public static T ToDataType<T>(this byte[] bytes) where T : IBaseDTO
        {
            return bytes.Length == 0 ? default(T) : JsonSerializer.Deserialize<T>(bytes);
        }
    }
}
