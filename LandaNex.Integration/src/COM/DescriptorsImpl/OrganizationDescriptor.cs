/*
 * Copies an internal organization descriptor into a COM-visible object. The agreement date becomes
 * a canonical string, and the chief's certificate is converted by CertificateDescriptor.Create.
 * Every value is read once, in the private constructor.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl
{
    [ComVisible(true)]
    [Guid("C3312E59-7EA2-41dd-BFDA-D3F51A5B008A")]
    [ClassInterface(ClassInterfaceType.None)]
    public class OrganizationDescriptor : Descriptors.IOrganizationDescriptor
    {
        /// <summary>
        /// The source must be non-null; its first member access would throw otherwise.
        /// </summary>
        private OrganizationDescriptor([NotNull] Integration.Descriptors.IOrganizationDescriptor source)
        {
            RegNumber = source.RegNumber;
            UpfrCode = source.UpfrCode;
            AgreementNumber = source.AgreementNumber;
            // Turned into a string so COM clients receive text, not a DateTime.
            AgreementDateTime = source.AgreementDateTime.ToCanonicalString();
            NeedsRegistration = source.NeedsRegistration;
            WhyNeedsRegistration = source.WhyNeedsRegistration;
            // Goes through the certificate factory, which takes a nullable source; this matches
            // the CanBeNull annotation on ChiefCertificate.
            ChiefCertificate = CertificateDescriptor.Create(source.ChiefCertificate);
            Inn = source.Inn;
            Kpp = source.Kpp;
            Title = source.Title;
            Id = source.Id;
        }

        [CanBeNull]
        public string RegNumber { get; private set; }

        [CanBeNull]
        public string UpfrCode { get; private set; }

        [CanBeNull]
        public string AgreementNumber { get; private set; }

        [CanBeNull]
        public string AgreementDateTime { get; private set; }

        /// <summary>
        /// Copied as a plain flag; WhyNeedsRegistration, read from the source separately, may be
        /// null.
        /// </summary>
        public bool NeedsRegistration { get; private set; }
        [CanBeNull]
        public string WhyNeedsRegistration { get; private set; }
        [CanBeNull]
        public ICertificateDescriptor ChiefCertificate { get; private set; }

        [NotNull]
        public string Inn { get; private set; }

        [NotNull]
        public string Kpp { get; private set; }

        [NotNull]
        public string Title { get; private set; }

        [NotNull]
        public string Id { get; private set; }

        /// <summary>
        /// The private constructor is reachable only through this call into
        /// COMDescriptorsFactory.CreateSafely.
        /// </summary>
        internal static IOrganizationDescriptor Create([CanBeNull] Integration.Descriptors.IOrganizationDescriptor source)
        {
            return COMDescriptorsFactory.CreateSafely(source, sourceCur => new OrganizationDescriptor(sourceCur));
        }
    }
}
