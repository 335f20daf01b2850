/*
 * Finds a descriptor for the DC a job refers to. It returns null when the job is not an IDCJob or
 * when the core finds no DC for its DCId; otherwise a new DCDescriptorFactory builds the
 * descriptor.
 */
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Tool
{
    internal static class JobExtensions
    {
        [CanBeNull]
        public static IDCDescriptor FindDCDescriptor([NotNull] this IJob job, [NotNull] IDCCommonCore core)
        {
            var dcJob = job as IDCJob;
            IDC dc = dcJob == null ? null : core.FindDC(dcJob.DCId);
            if (dc == null)
                return null;
            var dcDescriptorFactory = new DCDescriptorFactory();
            return dcDescriptorFactory.CreateDCDescriptor(dc);
        }
    }
}
