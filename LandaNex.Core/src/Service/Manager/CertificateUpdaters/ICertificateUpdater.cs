/*
 * Declares a per-account certificate updater. It consults the supplied helper and returns a list
 * of updated-certificate records, each tagged with one of four usage kinds.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.CertificateUpdaters
{
    public enum CertificateUsageType
    {
        Account,
        Fss,
        Pfr,
        Sign
    }

    public interface ICertificateUpdater
    {
        [NotNull]
        IList<IUpdatedCertificateInfo> UpdateCertificate([NotNull] IAccount account, [NotNull] ICertificateUpdateHelper certificateUpdateHelper);
    }
}
