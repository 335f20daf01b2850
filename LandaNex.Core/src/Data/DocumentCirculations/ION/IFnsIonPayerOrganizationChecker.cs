/*
 * Checks that an ION circulation's organization exists, optionally adding a comment when it does
 * not.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    public interface IFnsIonPayerOrganizationChecker
    {
        void CheckOrganizationExists([NotNull] IFnsIonDC dc, bool addCommentIfNotExist = false);
    }
}
