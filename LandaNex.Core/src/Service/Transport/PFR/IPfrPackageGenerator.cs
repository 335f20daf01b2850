/*
 * Builds ExternPackages for a PFR report container: one for the report itself, and one receipt for
 * the protocol identified by protocolId.
 */
using JetBrains.Annotations;

using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR
{
    public interface IPfrPackageGenerator
    {
        [NotNull]
        ExternPackage CreateReportPackage([NotNull] IPFRReportDC dc);

        [NotNull]
        ExternPackage CreateProtocolReceiptPackage([NotNull] IPFRReportDC dc, Guid protocolId);
    }
}
