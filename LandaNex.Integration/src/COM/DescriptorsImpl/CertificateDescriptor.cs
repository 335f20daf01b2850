/*
 * Wraps internal signature and certificate descriptors in COM-visible objects, copying every value
 * once, at construction. A signature's certificate goes through the same conversion as a
 * standalone certificate. Dates become canonical strings, and raw content is wrapped in a
 * CollectionWrapper. Instances come only from the internal Create methods, because both
 * constructors are private.
 */
using System;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl
{
    /// <summary>
    /// ClassInterfaceType.None leaves COM clients only the ISignatureDescriptor interface, and the
    /// Guid is the class id they bind to, so it has to stay fixed.
    /// </summary>
    [ComVisible(true)]
    [Guid("B193BCD8-DBE7-454c-B287-8DDA2202BE2E")]
    [ClassInterface(ClassInterfaceType.None)]
    public class SignatureDescriptor : ISignatureDescriptor
    {
        /// <summary>
        /// Takes a snapshot, so later changes to the source object do not show here. A null source
        /// fails at the first member access.
        /// </summary>
        private SignatureDescriptor([NotNull] Integration.Descriptors.ISignatureDescriptor source)
        {
            // The nested certificate is converted rather than passed through, so COM clients only
            // ever receive COM-visible types.
            Certificate = CertificateDescriptor.Create(source.Certificate);
            SignatureType = source.SignatureType;
            Content = new CollectionWrapper(source.Content);
            Id = source.Id;
        }

        [NotNull]
        public ICertificateDescriptor Certificate { get; private set; }

        [NotNull]
        public string SignatureType { get; private set; }

        [NotNull]
        public ICollectionWrapper Content { get; private set; }

        [NotNull]
        public string Id { get; private set; }

        /// <summary>
        /// Hands the possibly null source and the private constructor to
        /// COMDescriptorsFactory.CreateSafely, the only route by which code outside this class can
        /// build an instance.
        /// </summary>
        internal static ISignatureDescriptor Create([CanBeNull] Integration.Descriptors.ISignatureDescriptor source)
        {
            return COMDescriptorsFactory.CreateSafely(source, sourceCur => new SignatureDescriptor(sourceCur));
        }
    }

    [ComVisible(true)]
    [Guid("FB8698C4-EA3F-4cf3-909A-E863AC7D3F9C")]
    [ClassInterface(ClassInterfaceType.None)]
    public class CertificateDescriptor : ICertificateDescriptor
    {
        private CertificateDescriptor([NotNull] Integration.Descriptors.ICertificateDescriptor source)
        {
            OwnerName = source.OwnerName;
            // The validity bounds reach COM clients as canonical strings, not as DateTime values.
            ValidFrom = source.ValidFrom.ToCanonicalString();
            ValidTo = source.ValidTo.ToCanonicalString();
            Thumbprint = source.Thumbprint;
            SerialNumber = source.SerialNumber;
            Content = new CollectionWrapper(source.Content);
            Base64Content = source.Base64Content;
            Id = source.Id;
        }

        [NotNull]
        public string OwnerName { get; private set; }

        [NotNull]
        public string ValidFrom { get; private set; }

        [NotNull]
        public string ValidTo { get; private set; }

        [NotNull]
        public string Thumbprint { get; private set; }

        [NotNull]
        public string SerialNumber { get; private set; }

        [NotNull]
        public ICollectionWrapper Content { get; private set; }

        /// <summary>
        /// Unlike the other properties, this one has a public setter and no NotNull annotation, so
        /// a client can replace the value after construction.
        /// </summary>
        public string Base64Content { get; set; }

        [NotNull]
        public string Id { get; private set; }

        /// <summary>
        /// Also used by SignatureDescriptor and OrganizationDescriptor for their nested
        /// certificates.
        /// </summary>
        internal static ICertificateDescriptor Create([CanBeNull] Integration.Descriptors.ICertificateDescriptor source)
        {
            return COMDescriptorsFactory.CreateSafely(source, sourceCur => new CertificateDescriptor(sourceCur));
        }
    }
}
