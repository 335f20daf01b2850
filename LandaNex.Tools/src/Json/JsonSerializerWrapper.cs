/*
 * Converts objects to and from JSON with Newtonsoft.Json, reading UTF-8 text from strings, streams
 * or data objects. Serialization goes through JsonConvert and the stored settings, then encodes
 * the text to UTF-8 bytes. Every public deserialize overload logs its input and ends in the
 * private TextReader overload, which uses the serializer built once in the constructor.
 * DeserializeSafely wraps that path so that any failure is logged with the source text and gives
 * default(T) instead of an exception.
 */
using System;
using System.IO;
using System.Text;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Serialization;

using Newtonsoft.Json;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Json
{
    public class JsonSerializerWrapper : IJsonSerializerWrapper
    {
        /// <summary>
        /// Null settings are allowed. The same settings object is kept for the JsonConvert
        /// serialize path and is used to build the serializer for every deserialize call, so both
        /// directions share one configuration.
        /// </summary>
        public JsonSerializerWrapper(JsonSerializerSettings jsonSerializerSettings = null)
        {
            this.jsonSerializerSettings = jsonSerializerSettings;
            newtonsoftJsonSerializer = JsonSerializer.Create(jsonSerializerSettings);
        }

        public byte[] Serialize(object objectToSerialize)
        {
            var strJson = SerializeToJson(objectToSerialize);
            // The text is always encoded as UTF-8, the same encoding the logger and TryGetJson use
            // to read bytes back.
            return encoding.GetBytes(strJson);
        }

        [Obsolete(
            "jdoe. Мы стремимся выпилить эти методы отсюда, поэтому просто используй JsonConvert. Пример в XmlDSigSignatureService_Test")]
        public string SerializeToJson(object objectToSerialize)
        {
            var jsonStr = JsonConvert.SerializeObject(objectToSerialize, jsonSerializerSettings);
            log.Debug(jsonStr);
            return jsonStr;
        }

        [Obsolete(
            "jdoe. Мы стремимся выпилить эти методы отсюда, поэтому просто используй JsonConvert. Пример в XmlDSigSignatureService_Test")]
        public T Deserialize<T>(string jsonString)
        {
            log.Debug(jsonString);

            // The string goes through a reader rather than the byte-based overloads, so no
            // encoding step is involved.
            using (var stringReader = new StringReader(jsonString))
            {
                return Deserialize<T>(stringReader);
            }
        }

        public T Deserialize<T>(Stream stream)
        {
            // The stream's content is read into a data object by the ReadData extension and passed
            // on to the data overloads.
            return Deserialize<T>(stream.ReadData());
        }

        public T Deserialize<T>(IData data)
        {
            log.Debug(data, encoding);

            return DeserializeData<T>(data);
        }

        public T Deserialize<T>(IDataWithSize data)
        {
            log.Debug(data, encoding);

            return DeserializeData<T>(data);
        }

        /// <summary>
        /// Any exception from decoding or binding is caught. The failure is logged with the type
        /// name and the bytes decoded as UTF-8, and default(T) is returned: null for reference
        /// types, zero or empty values for structs.
        /// </summary>
        public T DeserializeSafely<T>(byte[] data)
        {
            try
            {
                return Deserialize<T>(new MemoryData(data));
            }
            catch (Exception e)
            {
                var json = TryGetJson(data);

                log.Error("Ошибка десериализации объекта с типом '" + typeof(T).FullName + "'. Исходный JSON = '" + json + "'", e);
                return default(T);
            }
        }

        private T DeserializeData<T>(IData data)
        {
            // With no encoding given, the StreamReader assumes UTF-8 but honours a byte-order
            // mark. Disposing the reader also closes the stream taken from the data.
            using (var stream = data.GetStream())
            using (var reader = new StreamReader(stream))
            {
                return Deserialize<T>(reader);
            }
        }

        private T Deserialize<T>(TextReader textReader)
        {
            using (var jsonReader = new JsonTextReader(textReader))
            {
                return newtonsoftJsonSerializer.Deserialize<T>(jsonReader);
            }
        }

        private string TryGetJson(byte[] data)
        {
            try
            {
                // Invalid UTF-8 bytes become replacement characters rather than throwing. Null
                // data does throw, and an empty string is then logged in place of the JSON.
                return encoding.GetString(data);
            }
            catch (Exception e)
            {
                log.Error("Не смогли получить исходный JSON", e);
                return string.Empty;
            }
        }

        private static readonly Encoding encoding = Encoding.UTF8;
        private readonly JsonSerializerSettings jsonSerializerSettings;
        private static readonly ISerializationLogger log = new SerializationLogger(log4net.LogManager.GetLogger("DocumentSerializer"));
        private readonly JsonSerializer newtonsoftJsonSerializer;
    }
}
