/*
 * Flag tests on FileSystemRights values.
 */
using System.Security.AccessControl;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public static class FileSystemRightsExtensions
    {
        public static bool Contains(this FileSystemRights rightsSource, FileSystemRights rights)
        {
            // True only when every bit of rights is set, so an empty rights value always passes.
            return (rightsSource & rights) == rights;
        }

        public static bool HasIntersection(this FileSystemRights rightsSource, FileSystemRights rights)
        {
            // True when at least one bit is shared.
            return (rightsSource & rights) > 0;
        }
    }
}
