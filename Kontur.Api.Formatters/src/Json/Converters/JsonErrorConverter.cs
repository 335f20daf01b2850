/*
 * Converts Error objects to and from a flat JSON object with the keys id, status-code, track-id
 * and message, plus any extra string properties. ReadJson and WriteJson use the same key names, so
 * an Error written here reads back with the same fields. On read, keys outside the fixed set are
 * collected into Properties. On write, they come back out as top-level keys after the fixed ones.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Kontur.Api.Errors;
using Newtonsoft.Json;

// ReSharper disable once CheckNamespace

namespace Kontur.Api.Formatters.Json.Converters
{
	public sealed class JsonErrorConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(Error);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			// Reading begins on the serializer's current token. A JSON null yields a null Error,
			// and any token other than an object start throws.
			if (reader.TokenType == JsonToken.Null)
			{
				return null;
			}

			if (reader.TokenType != JsonToken.StartObject)
			{
				throw new JsonException("Invalid error format");
			}

			var error = new Error();

			// The loop stops at the first non-property token, normally EndObject, and leaves the
			// reader there as a converter must. Every value is taken with ReadAsString, so each
			// property is read as text.
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				var propertyName = reader.Value.ToString();

				var propertyValue = reader.ReadAsString();

				switch (propertyName)
				{

					case "id":
						error.Id = new Urn(propertyValue);
						break;

					case "status-code":
						// A status-code of "404" becomes HttpStatusCode.NotFound. A value that is
						// missing or not an integer makes int.Parse throw.
						error.StatusCode = (HttpStatusCode)int.Parse(propertyValue);
						break;

					case "track-id":
						error.TrackId = propertyValue;
						break;

					case "message":
						error.Message = propertyValue;
						break;

					default:
						if (error.Properties == null)
						{
							error.Properties = new Dictionary<string, string>();
						}
						error.Properties[propertyName] = propertyValue;
						break;

				}
			}

			return error;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			var error = (Error)value;

			writer.WriteStartObject();

			// Null or empty fields are left out of the output, so reading it back leaves those
			// fields at their defaults.
			if (error.Id != null)
			{
				writer.WritePropertyName("id");
				writer.WriteValue(error.Id.ToString());
			}
			if (error.StatusCode != 0) //undefined
			{
				writer.WritePropertyName("status-code");
				writer.WriteValue((int)error.StatusCode);
			}
			if (!string.IsNullOrEmpty(error.TrackId))
			{
				writer.WritePropertyName("track-id");
				writer.WriteValue(error.TrackId);
			}
			if (!string.IsNullOrEmpty(error.Message))
			{
				writer.WritePropertyName("message");
				writer.WriteValue(error.Message);
			}
			if (error.Properties != null)
			{
				foreach (var pair in error.Properties)
				{
					writer.WritePropertyName(pair.Key);
					writer.WriteValue(pair.Value);
				}
			}

			writer.WriteEndObject();
		}

	}
}
