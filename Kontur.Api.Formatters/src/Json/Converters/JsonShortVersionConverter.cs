/*
 * Writes a System.Version as a two-part "major.minor" string and reads it back from text, with
 * null passed through in both directions.
 */
using System;
using Newtonsoft.Json;

namespace Kontur.Api.Formatters.Json.Converters
{
	public class JsonShortVersionConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(Version);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
			{
				return null;
			}

			// Any non-null token is turned into text and parsed by Version, which throws on text
			// such as "abc".
			return new Version(reader.Value.ToString());
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			if (value == null)
			{
				writer.WriteNull();
				return;
			}

			var version = (Version)value;
			// forcing version to major.minor format
			writer.WriteValue(version.ToString(2));
		}
	}
}
