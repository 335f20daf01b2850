/*
 * Builds non-null ExternPackages for an SFR report container: the report package and an abonent
 * receipt for the protocol.
 */
using JetBrains.Annotations;

using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Sfr
{
    public interface ISfrEdokPackageGenerator
    {
        [NotNull]
        ExternPackage CreateReportPackage([NotNull] ISfrReportDC dc);

        [NotNull]
        ExternPackage CreateProtocolAbonentReceiptPackage([NotNull] ISfrReportDC dc);
    }
}
