/*
 * Adds a strict typed read to JsonReader. ReadAs advances exactly one token and throws
 * JsonReaderException unless that token is the expected kind, then unboxes its value. As a result,
 * a JSON null or the string "true" fails instead of being converted.
 */
using Newtonsoft.Json;

// ReSharper disable once CheckNamespace

namespace Kontur.Api.Formatters.Json.Converters
{
	internal static class JsonReaderExtensions
	{
		public static bool ReadAsBoolean(this JsonReader reader)
		{
			return reader.ReadAs<bool>(JsonToken.Boolean);
		}

		private static T ReadAs<T>(this JsonReader reader, JsonToken token)
		{
			reader.Read();
			if (reader.TokenType != token)
			{
				throw new JsonReaderException($"Expected \"{token}\" token, got \"{reader.TokenType}\"");
			}
			return (T)reader.Value;
		}

	}
}
