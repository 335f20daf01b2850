/*
 * Builds a non-null ExternPackage for an Fss docflow container from the organization's Fss
 * certificate and a file name, all of which are required non-null.
 */
using JetBrains.Annotations;

using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fss
{
    public interface IFssPackageGenerator
    {
        [NotNull]
        ExternPackage CreateReportPackage(
            [NotNull] IFssDC dc,
            [NotNull] Certificate organizationFssCertificate,
            [NotNull] string filename);
    }
}
