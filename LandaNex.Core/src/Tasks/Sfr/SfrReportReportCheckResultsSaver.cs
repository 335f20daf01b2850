/*
 * Stores a report provider's protocol bytes as a provider protocol of an SFR report DC and returns
 * the check result from the added entry. All three arguments must be non-null. The bytes are
 * wrapped in a document proxy under a fresh Guid and added through the manager, stamped with the
 * current UTC time. An empty byte array passes validation and is stored.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public class SfrReportReportCheckResultsSaver : ISfrReportCheckResultsSaver
    {
        public LandaNexCheckResult Save(ISfrReportDC dc, ISfrReportDcManager sfrReportManager, byte[] reportProviderProtocol)
        {
            if (dc == null)
            {
                throw new ArgumentNullException(nameof(dc));
            }

            if (sfrReportManager == null)
            {
                throw new ArgumentNullException(nameof(sfrReportManager));
            }

            if (reportProviderProtocol == null)
            {
                throw new ArgumentNullException(nameof(reportProviderProtocol));
            }

            var protocol = DocumentProxyFactory.Create(Guid.NewGuid(), reportProviderProtocol);

            return sfrReportManager.AddProviderProtocol(dc, protocol, DateTime.UtcNow).CheckResult;
        }
    }
}
