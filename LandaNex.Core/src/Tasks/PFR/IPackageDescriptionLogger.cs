/*
 * Logs a Format4 Package object, unlike IPackageLogger, which takes raw bytes.
 */
using TelnoVik.GARLENOR.Channel.Format4;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public interface IPackageDescriptionLogger
    {
        void LogPackage4(Package package);
    }
}
