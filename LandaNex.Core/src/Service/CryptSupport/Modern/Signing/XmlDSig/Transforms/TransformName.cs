/*
 * Exposes the algorithm URIs of five .NET XML transforms. Each is read once from a new instance at
 * type initialization, so the factory keys match what each transform reports as its Algorithm.
 */
using System.Security.Cryptography.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Transforms
{
	public static class TransformName
	{
		public static string XmlDsigC14NTransform { get; } = new XmlDsigC14NTransform().Algorithm;
		public static string XmlDsigC14NWithCommentsTransform { get; } = new XmlDsigC14NWithCommentsTransform().Algorithm;
		public static string XmlDsigEnvelopedSignatureTransform { get; } = new XmlDsigEnvelopedSignatureTransform().Algorithm;
		public static string XmlDsigExcC14NTransform { get; } = new XmlDsigExcC14NTransform().Algorithm;
		public static string XmlDsigExcC14NWithCommentsTransform { get; } = new XmlDsigExcC14NWithCommentsTransform().Algorithm;
	}
}
