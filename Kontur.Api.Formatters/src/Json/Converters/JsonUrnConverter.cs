/*
 * Serializes Urn values as their string form and reads them back from a JSON string.
 * JsonUrnDomainConverter reuses both methods.
 */
using Newtonsoft.Json;
using System;

namespace Kontur.Api.Formatters.Json.Converters
{
	public class JsonUrnConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(Urn);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
			{
				return null;
			}

			// Numbers, booleans and objects are refused here instead of being turned into text.
			if (reader.TokenType != JsonToken.String)
			{
				throw new JsonSerializationException("Unexpected token parsing URN. Expected String");
			}

			var raw = reader.Value.ToString();
			return new Urn(raw);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			var urn = (Urn) value;
			writer.WriteValue(urn.ToString());
		}
	}
}
