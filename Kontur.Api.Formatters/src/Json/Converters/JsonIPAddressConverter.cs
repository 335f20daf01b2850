/*
 * Reads and writes IPAddress values as strings: a JSON null reads as null, any other token is
 * loaded and its string value is parsed by IPAddress.Parse, which throws on malformed text, and
 * writing emits the address's ToString form.
 */
using System;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Kontur.Api.Formatters.Json.Converters
{
    public class JsonIPAddressConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(IPAddress);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return reader.TokenType == JsonToken.Null ? null : IPAddress.Parse(JToken.Load(reader).Value<string>());
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var address = (IPAddress)value;
            writer.WriteValue(address.ToString());
        }
    }
}
