/*
 * Checks an Fns document's Mri code against a setting code that may be null.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport
{
    public interface IFnsDocumentMriCodeChecker
    {
        void CheckMriCode([CanBeNull] string settingCode, LandaNexFnsDocument document);
    }
}
