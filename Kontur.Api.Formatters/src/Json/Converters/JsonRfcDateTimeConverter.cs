/*
 * Maps DateTime values to and from JSON text through RfcDateTime, for serializers that register it
 * in place of Json.NET's own date handling.
 */
using System;
using Kontur.Api.Utilities;
using Newtonsoft.Json;

namespace Kontur.Api.Formatters.Json.Converters
{
	[Obsolete("Relies on bad RfcDateTime implementation. Use default Newtonsoft.Json.Converters.IsoDateTimeConverter")]
	public sealed class JsonRfcDateTimeConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(DateTime);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// A Date token means the reader has already parsed the text, so its value is returned
			// as is. Only a String token goes through RfcDateTime.Parse, and any other token, null
			// included, throws.
			if (reader.TokenType == JsonToken.Date)
				return (DateTime)reader.Value;
			if (reader.TokenType == JsonToken.String)
				return RfcDateTime.Parse(reader.Value.ToString());
			throw new JsonSerializationException("Unexpected token parsing DateTime ISO8601");
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			// The output is always a JSON string in the RfcDateTime format.
			var dateTimeStr = RfcDateTime.ToString((DateTime)value);
			writer.WriteValue(dateTimeStr);
		}
	}
}
