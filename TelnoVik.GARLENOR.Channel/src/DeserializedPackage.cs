/*
 * Immutable holder that pairs a deserialized Package with the raw bytes of its package
 * description, that description's signature bytes, and an external DC type string.
 */
namespace TelnoVik.GARLENOR.Channel
{
	public class DeserializedPackage
	{
		public DeserializedPackage(Package package, byte[] packageDescriptionBytes, byte[] packageDescriptionSignatureBytes, string externalDCType)
		{
			this.package = package;
			// The byte arrays are stored by reference, so a caller that changes them later changes
			// what these getters return.
			this.packageDescriptionBytes = packageDescriptionBytes;
			this.packageDescriptionSignatureBytes = packageDescriptionSignatureBytes;
			this.externalDCType = externalDCType;
		}

		public Package Package
		{
			get { return package; }
		}
		public byte[] PackageDescriptionBytes
		{
			get { return packageDescriptionBytes; }
		}
		public byte[] PackageDescriptionSignatureBytes
		{
			get { return packageDescriptionSignatureBytes; }
		}
		public string ExternalDCType
		{
			get { return externalDCType; }
		}

		private readonly Package package;
		private readonly byte[] packageDescriptionBytes;
		private readonly byte[] packageDescriptionSignatureBytes;
		private readonly string externalDCType;
	}
}
