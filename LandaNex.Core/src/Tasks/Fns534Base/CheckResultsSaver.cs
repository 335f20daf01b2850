/*
 * Stores the provider protocol bytes of an FNS document circulation through the FNS manager,
 * optionally stores warrant protocol bytes as well, and returns the resulting check result.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base
{
    public class CheckResultsSaver : ICheckResultsSaver
    {
        public LandaNexCheckResult Save(IFnsDC dc, IFnsManager fnsDcManager, byte[] reportProviderProtocol, byte[] warrantProviderProtocol)
        {
            // Each protocol is wrapped in a document proxy with a new random Guid and stamped with
            // the current UTC time.
            var reportProviderProtocolProxy = DocumentProxyFactory.Create(Guid.NewGuid(), reportProviderProtocol);
            var protocol = fnsDcManager.AddProviderProtocol(dc, reportProviderProtocolProxy, DateTime.UtcNow);

            var result = protocol.CheckResult;

            // With no warrant protocol, the report protocol's own check result is returned.
            // Otherwise both protocols are stored, and the result is
            // ProviderProtocol.CalculateMaxCheckResult over the two.
            if(warrantProviderProtocol != null)
            {
                var warrantProviderProtocolProxy = DocumentProxyFactory.Create(Guid.NewGuid(), warrantProviderProtocol);
                var warrantProtocol = fnsDcManager.AddWarrantProviderProtocol(dc, warrantProviderProtocolProxy, DateTime.UtcNow);
                result = ProviderProtocol.CalculateMaxCheckResult(protocol.CheckResult,
                                                                  warrantProtocol.CheckResult);
            }

            return result;
        }
    }
}
