using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.ReportsSender.Jobs
{
    /// <summary>
    /// A decision maker that asks the user in a dialog owned by the given window.
    /// </summary>
    public interface IJobDecisionMakerWithUi : IJobDecisionMaker
    {
        void SetOwner([NotNull] IWin32Window ownerWindow);
    }
}
