/*
 * Decides whether PFR checking is available for a non-null account.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    public interface IPfrCanCheckDetector
    {
        bool CanCheck([NotNull] IAccount account);
    }
}
