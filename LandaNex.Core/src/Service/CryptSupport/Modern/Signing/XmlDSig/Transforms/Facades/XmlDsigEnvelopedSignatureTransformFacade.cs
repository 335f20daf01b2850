/*
 * Applies the enveloped-signature step by hand. The input is canonicalized with inclusive C14N
 * without comments, loaded into a whitespace-preserving XmlDocument, stripped of every XML-DSig
 * Signature element, and converted back to data. The wrapped XmlDsigEnvelopedSignatureTransform is
 * not run here; it is only what AppendTo adds to a Reference.
 */
using System;
using System.IO;
using System.Security.Cryptography.Xml;
using System.Xml;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Data.Converters;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Transforms.Facades
{
	public class XmlDsigEnvelopedSignatureTransformFacade : TransformFacadeBase
	{
		public XmlDsigEnvelopedSignatureTransformFacade(
			[NotNull] Transform transform,
			[NotNull] IDataWithSizeConverter dataWithSizeConverter,
			[NotNull] ISignatureTool signatureTool)
			: base(transform, dataWithSizeConverter)
		{
			this.signatureTool = signatureTool ?? throw new ArgumentNullException(nameof(signatureTool));
		}

		public override IDataWithSize Transform(IDataWithSize data)
		{
			if (data == null)
				throw new ArgumentNullException(nameof(data));

			var canonicalXml = GetCanonicalXml(data);

			// This removes every Signature element in the document, not only the one that encloses
			// the reference. The result is ignored, so unsigned input passes through unchanged.
			signatureTool.RemoveSignatureElementsFrom(canonicalXml);

			return dataWithSizeConverter.GetFrom(canonicalXml);
		}

		private XmlDocument GetCanonicalXml(IDataWithSize data)
		{
			using (var stream = Canonize(data))
			{
				// PreserveWhitespace keeps the whitespace of the canonical form, which a default
				// load would drop.
				var canonicalXml = new XmlDocument { PreserveWhitespace = true };
				canonicalXml.Load(stream);
				return canonicalXml;
			}
		}

		private Stream Canonize(IDataWithSize data)
		{
			var canonicalTransform = new XmlDsigC14NTransform();

			using (var stream = data.GetStream())
				canonicalTransform.LoadInput(stream);

			// The caller owns the returned stream, and GetCanonicalXml disposes it after loading.
			return (Stream)canonicalTransform.GetOutput(typeof(Stream));
		}

		private readonly ISignatureTool signatureTool;
	}
}
