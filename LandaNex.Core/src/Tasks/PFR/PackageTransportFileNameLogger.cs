/*
 * Logs only the file name of each incoming or outgoing package to the PackageTransport logger; the
 * package bytes are ignored.
 */
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    internal class PackageTransportFileNameLogger : IPackageLogger
    {
        public void LogIncoming(byte[] package, string fileName)
        {
            log.Info("Incoming package " + fileName);
        }

        public void LogOutgoing(byte[] package, string fileName)
        {
            log.Info("Outgoing package " + fileName);
        }

        private static readonly ILog log = LogManager.GetLogger("PackageTransport");
    }
}
