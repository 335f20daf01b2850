/*
 * Implements the serializer interface with Newtonsoft.Json defaults and UTF-8. Every read overload
 * reduces its input to JSON text and hands it to JsonConvert, while Serialize encodes the JSON
 * text as UTF-8 bytes.
 */
using System.IO;
using System.Text;
using Newtonsoft.Json;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;

namespace KE.API.Tests
{
    /// <summary>
    /// Plain Newtonsoft reading for the services under test (LandaNex.Tools' JsonSerializerWrapper does not build yet).
    /// </summary>
    internal class NewtonsoftJsonSerializer : IJsonSerializerWrapper
    {
        public byte[] Serialize(object objectToSerialize) => Encoding.UTF8.GetBytes(SerializeToJson(objectToSerialize));
        public string SerializeToJson(object objectToSerialize) => JsonConvert.SerializeObject(objectToSerialize);
        public T Deserialize<T>(string jsonString) => JsonConvert.DeserializeObject<T>(jsonString);
        public T Deserialize<T>(Stream stream) => Deserialize<T>(new StreamReader(stream, Encoding.UTF8).ReadToEnd());
        /// <summary>
        /// Both data overloads read through GetStream, so they share the stream overload's UTF-8
        /// decoding.
        /// </summary>
        public T Deserialize<T>(IData data) => Deserialize<T>(data.GetStream());
        public T Deserialize<T>(IDataWithSize data) => Deserialize<T>(data.GetStream());
        public T DeserializeSafely<T>(byte[] data) => Deserialize<T>(Encoding.UTF8.GetString(data));
    }
}
