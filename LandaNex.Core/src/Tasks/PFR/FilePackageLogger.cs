/*
 * Writes each logged package's bytes to a file named by fileName. Incoming and outgoing packages
 * go to separate subdirectories of the given packages directory.
 */
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    internal class FilePackageLogger : IPackageLogger
    {
        public FilePackageLogger(Directory packagesDirectory)
        {
            // Both subdirectories are created up front, so later writes need no existence check.
            incoming = packagesDirectory.GetDirectory("incoming");
            incoming.Create();
            outgoing = packagesDirectory.GetDirectory("outgoing");
            outgoing.Create();
        }

        public void LogIncoming(byte[] package, string fileName)
        {
            LogPackage(package, fileName, incoming);
        }

        public void LogOutgoing(byte[] package, string fileName)
        {
            LogPackage(package, fileName, outgoing);
        }

        /// <summary>
        /// Both log methods share this path; only the target directory differs.
        /// </summary>
        private static void LogPackage(byte[] package, string fileName, Directory directory)
        {
            var file = directory.GetFile(fileName);
            package.WriteToFile(file);
        }

        private readonly Directory incoming;
        private readonly Directory outgoing;
    }
}
