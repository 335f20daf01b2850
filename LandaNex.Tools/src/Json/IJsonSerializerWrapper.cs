/*
 * JSON serialization contract: objects serialize to bytes, and typed deserialization reads from
 * strings, streams, IData, IDataWithSize or byte arrays.
 */
using System;
using System.IO;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Json
{
	public interface IJsonSerializerWrapper
	{
		byte[] Serialize(object objectToSerialize);

		/// <summary>
		/// This string-based pair is marked obsolete, so each new call to them raises a compiler
		/// warning.
		/// </summary>
		[Obsolete("smirnov. Мы стремимся выпилить эти методы отсюда, поэтому просто используй JsonConvert. Пример в XmlDSigSignatureService_Test")]
		string SerializeToJson(object objectToSerialize);

		[Obsolete("smirnov. Мы стремимся выпилить эти методы отсюда, поэтому просто используй JsonConvert. Пример в XmlDSigSignatureService_Test")]
		T Deserialize<T>(string jsonString);

		T Deserialize<T>(Stream stream);

		T Deserialize<T>(IData data);

		T Deserialize<T>(IDataWithSize data);

		T DeserializeSafely<T>(byte[] data);
	}
}
