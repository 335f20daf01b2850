/*
 * Copies an ICertificate into a read-only descriptor and adds a Base64 form of its raw content.
 * The thumbprint doubles as the entity Id. Instances come only from Create, through
 * DescriptorsFactory.CreateSafely.
 */
using System;
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl
{
	internal class CertificateDescriptor : ICertificateDescriptor, IIdentifiedEntity
	{
		private CertificateDescriptor([NotNull] ICertificate source)
		{
			OwnerName = source.OwnerName;
			ValidFrom = source.ValidFrom;
			ValidTo = source.ValidTo;
			Thumbprint = source.Thumbprint;
			SerialNumber = source.SerialNumber;
			Content = source.Content;
			// The Base64 text is computed once here, and is null when the source has no content
			// bytes.
			Base64Content = source.Content != null ? Convert.ToBase64String(source.Content) : null;
			// The identity equals the thumbprint, so two descriptors of one certificate share an
			// Id.
			Id = Thumbprint;
		}

		[NotNull]
		public string OwnerName { get; private set; }

		public DateTime ValidFrom { get; private set; }

		public DateTime ValidTo { get; private set; }

		[NotNull]
		public string Thumbprint { get; private set; }

		[NotNull]
		public string SerialNumber { get; private set; }

		[NotNull]
		public byte[] Content { get; private set; }

		public string Base64Content { get; private set; }

		[NotNull]
		public string Id { get; private set; }

		public static ICertificateDescriptor Create([CanBeNull] ICertificate source)
		{
			return DescriptorsFactory.CreateSafely(source, s => new CertificateDescriptor(s));
		}
	}
}
