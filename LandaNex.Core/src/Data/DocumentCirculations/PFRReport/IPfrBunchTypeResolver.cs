/*
 * Maps a form name, which may be null, to a PfrBunchType.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public interface IPfrBunchTypeResolver
    {
        PfrBunchType GetPfrBunchType([CanBeNull] string formName);
    }
}
