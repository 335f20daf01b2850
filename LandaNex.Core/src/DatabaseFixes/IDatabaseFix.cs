/*
 * A single Execute step that applies one database correction and takes no arguments and returns no
 * result.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.DatabaseFixes
{
    public interface IDatabaseFix
    {
        void Execute();
    }
}
