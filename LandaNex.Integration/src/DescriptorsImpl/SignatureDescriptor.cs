/*
 * Describes a signature with its certificate descriptor, type name, numeric id and byte content.
 * The content is wrapped in LazyContent over a delegate that reads source.Content, so the
 * signature object stays captured after construction and every read of Content calls content.Get.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl
{
	internal class SignatureDescriptor : ISignatureDescriptor
	{
		private SignatureDescriptor([NotNull] ISignature source)
		{
			Certificate = CertificateDescriptor.Create(source.Certificate);
			SignatureType = source.SignatureTypeObsolete.SubjectTypeName;
			content = new LazyContent(() => source.Content);
			Id = source.Id.ToNumericString();
		}

		[NotNull]
		public ICertificateDescriptor Certificate { get; private set; }

		[NotNull]
		public string SignatureType { get; private set; }

		[NotNull]
		public byte[] Content
		{
			get { return content.Get(); }
		}

		[NotNull]
		public string Id { get; private set; }

		public static ISignatureDescriptor Create([CanBeNull] ISignature source)
		{
			return DescriptorsFactory.CreateSafely(source, s => new SignatureDescriptor(s));
		}

		private readonly LazyContent content;
	}
}
