/*
 * Writes a Link as a JSON object. The rel and href keys are always present, even when null. The
 * name, profile and title keys appear only when non-null, and templated appears only when true.
 * This matches the defaults JsonLinkConverter.ReadJson falls back to when a key is absent.
 */
using Kontur.Api.Models;
using Newtonsoft.Json;

// ReSharper disable once CheckNamespace

namespace Kontur.Api.Formatters.Json.Converters
{
	public partial class JsonLinkConverter
	{

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			var link = (Link)value;

			writer.WriteStartObject();

			writer.WritePropertyName("rel");
			writer.WriteValue(link.Rel);

			writer.WritePropertyName("href");
			writer.WriteValue(link.Href);

			if (link.Name != null)
			{
				writer.WritePropertyName("name");
				writer.WriteValue(link.Name);
			}

			if (link.Profile != null)
			{
				writer.WritePropertyName("profile");
				writer.WriteValue(link.Profile);
			}

			if (link.Title != null)
			{
				writer.WritePropertyName("title");
				writer.WriteValue(link.Title);
			}

			if (link.Templated)
			{
				writer.WritePropertyName("templated");
				writer.WriteValue(true);
			}

			writer.WriteEndObject();
		}
	}

}
