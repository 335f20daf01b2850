/*
 * Declares read-only dual COM interfaces for descriptors used across document flows: a queued job,
 * an organization, a signature and a published version. Each exposes only getters, and the NotNull
 * and CanBeNull attributes mark which values callers may receive as null.
 */
using System;
using System.Runtime.InteropServices;


using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("EF0F40BF-0CA8-42db-AD51-FC51148ECA2A")]
    public interface IJobDescriptor
    {
        [NotNull]
        string Id { get; }

        /// <summary>
        /// Returns the concrete DCDescriptor class and may be null, so a job need not be tied to a
        /// container.
        /// </summary>
        [CanBeNull]
        DCDescriptor DCDescriptor { get; }

        [NotNull]
        string Text { get; }

        [NotNull]
        string Status { get; }

        /// <summary>
        /// Three independent flags that the interface does not tie to Status or Exception, so
        /// callers should read each one rather than infer it.
        /// </summary>
        bool CanRetry { get; }

        bool CanCancel { get; }

        bool CanSkip { get; }

        /// <summary>
        /// Carries a .NET Exception object across COM, and it may be null.
        /// </summary>
        [CanBeNull]
        Exception Exception { get; }
    }

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("CC1DB19E-C6CF-48ff-9053-49C5749E620E")]
    public interface IOrganizationDescriptor
    {
        [NotNull]
        string Id { get; }

        [NotNull]
        string Inn { get; }

        [NotNull]
        string Kpp { get; }

        [NotNull]
        string Title { get; }

        [CanBeNull]
        string RegNumber { get; }

        [CanBeNull]
        string UpfrCode { get; }

        [CanBeNull]
        string AgreementNumber { get; }

        [CanBeNull]
        string AgreementDateTime { get; }

        /// <summary>
        /// WhyNeedsRegistration is nullable, so the interface does not require a reason to be
        /// present even when this flag is true.
        /// </summary>
        bool NeedsRegistration { get; }

        [CanBeNull]
        string WhyNeedsRegistration { get; }

        [CanBeNull]
        ICertificateDescriptor ChiefCertificate { get; }
    }

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("88D47448-7C0A-4cad-AEA4-55E955694A89")]
    public interface ISignatureDescriptor
    {
        [NotNull]
        string Id { get; }

        /// <summary>
        /// Unlike the organization's ChiefCertificate, a signature's certificate is promised
        /// non-null.
        /// </summary>
        [NotNull]
        ICertificateDescriptor Certificate { get; }

        [NotNull]
        string SignatureType { get; }

        [NotNull]
        ICollectionWrapper Content { get; }
    }

    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("B6AF3AB1-158A-4066-8B46-58B3A592840A")]
    public interface IVersionDescriptor
    {
        [NotNull]
        string Version { get; }

        [NotNull]
        string Description { get; }

        [NotNull]
        string FullDescriptionUrl { get; }

        [NotNull]
        string DownloadUrl { get; }

        /// <summary>
        /// The size is a string, not a number, so callers should not assume it parses as one.
        /// </summary>
        [NotNull]
        string DownloadSize { get; }
    }
}
