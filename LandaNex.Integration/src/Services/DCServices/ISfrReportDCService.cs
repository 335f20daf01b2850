/*
 * Extends the shared DC contract to build an ISfrReportDCDescriptor from one report's bytes or
 * from a file path. It also adds a test for whether a DC id can be checked and a factory for a
 * single check job.
 */
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Sfr;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices
{
    // ReSharper disable TooManyMembersInInterface
    [ComVisible(false)]
    public interface ISfrReportDCService : IDCServiceBase
    // ReSharper restore TooManyMembersInInterface
    {
        [NotNull]
        ISfrReportDCDescriptor CreateDCFromContent([NotNull] byte[] reportContent);

        [NotNull]
        ISfrReportDCDescriptor CreateDCFromFile([NotNull] string path);

        bool CanCheck([NotNull] string id);

        [NotNull]
        IJobDescriptor CreateCheckJob([NotNull] string id);
    }
}
