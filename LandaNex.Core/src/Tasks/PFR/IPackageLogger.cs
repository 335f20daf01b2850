/*
 * Logs incoming and outgoing packages as raw bytes together with a file name.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public interface IPackageLogger
    {
        void LogIncoming(byte[] package, string fileName);
        void LogOutgoing(byte[] package, string fileName);
    }
}
