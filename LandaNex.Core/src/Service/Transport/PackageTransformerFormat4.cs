/*
 * Stateless wrapper that serializes and deserializes Format4 packages with new serializer objects
 * on every call, adding no compression or encryption of its own.
 */
using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
	public class PackageTransformerFormat4 : IPackageTransformerFormat4
	{
		public byte[] Serialize(Package package)
		{
			return new PackageSerializer().Serialize(package).TailToArray();
		}

		public Package Deserialize(byte[] serializedPackage)
		{
			return new PackageDeserializer().Deserialize(serializedPackage.AsMemoryStream());
		}
	}
}
