/*
 * Reads a Link from a JSON object, and together with WriteJson in the same partial class lets a
 * Link round-trip through Json.NET.
 */
using System;
using Kontur.Api.Models;
using Newtonsoft.Json;

// ReSharper disable once CheckNamespace

namespace Kontur.Api.Formatters.Json.Converters
{
	public sealed partial class JsonLinkConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(Link);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType != JsonToken.StartObject)
			{
				if (reader.TokenType == JsonToken.Null)
				{
					return null;
				}

				throw new JsonException("Invalid link format");
			}

			Uri href = null;
			string rel = null;
			string name = null;
			string title = null;
			string profile = null;
			var templated = false;

			// Values are gathered into locals because the Link is built once, through its
			// constructor, after the object ends.
			while (reader.Read() && reader.TokenType == JsonToken.PropertyName)
			{
				var propertyName = reader.Value.ToString();

				switch (propertyName)
				{

					case "href":
						var hrefValue = reader.ReadAsString();
						// RelativeOrAbsolute accepts a relative value such as "/orders/1" as well
						// as an absolute one, while a null href stays null.
						href = hrefValue == null ? null : new Uri(hrefValue, UriKind.RelativeOrAbsolute);
						break;

					case "rel":
						rel = reader.ReadAsString();
						break;

					case "name":
						name = reader.ReadAsString();
						break;

					case "profile":
						profile = reader.ReadAsString();
						break;

					case "title":
						title = reader.ReadAsString();
						break;

					case "templated":
						// A JSON null for templated counts as false.
						templated = reader.ReadAsBoolean() ?? false;
						break;

					// Skip moves past the whole value of the unmatched property, including a
					// nested object or array, so the next Read lands on the following property
					// name.
					default:
						// skip unknown properties
						reader.Skip();
						break;

				}
			}

			// A missing rel becomes an empty string, while a missing href, name, title or profile
			// stays null.
			return new Link(href, rel ?? String.Empty, name, title, profile, templated);
		}
	}

}
