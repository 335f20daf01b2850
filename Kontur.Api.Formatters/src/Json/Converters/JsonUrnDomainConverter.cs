/*
 * Lets domain types that an IUrnRepository accepts appear in JSON as their URN string. ReadJson
 * reads the string through the base converter and asks the repository to resolve it to an object
 * of the requested type. WriteJson asks the repository for the object's URN and writes it through
 * the base converter.
 */
using Kontur.Api.Urns;
using Newtonsoft.Json;
using System;

namespace Kontur.Api.Formatters.Json.Converters
{
	public sealed class JsonUrnDomainConverter : JsonUrnConverter
	{
		private readonly IUrnRepository urnRepository;

		public JsonUrnDomainConverter(IUrnRepository urnRepository)
		{
			if (urnRepository == null)
			{
				throw new ArgumentNullException(nameof(urnRepository));
			}

			this.urnRepository = urnRepository;
		}

		public override bool CanConvert(Type objectType)
		{
			return this.urnRepository.Accept(objectType);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			//limitation:
			//not able to connect domain object to the serializer

			var urn = (Urn) base.ReadJson(reader, objectType, existingValue, serializer);
			// A JSON null reaches Resolve as a null urn, and what comes back then depends on the
			// repository.
			return this.urnRepository.Resolve(objectType, urn);
		}

		/// <summary>
		/// The runtime type of value, not the declared property type, decides which repository
		/// mapping produces the URN.
		/// </summary>
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			//limitation:
			//not able to connect domain object to the serializer

			var urn = this.urnRepository.GetUrn(value.GetType(), value);
			base.WriteJson(writer, urn, serializer);
		}
	}
}
