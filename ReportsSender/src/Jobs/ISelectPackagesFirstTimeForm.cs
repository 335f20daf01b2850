using System;
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.ReportsSender.Jobs
{
    /// <summary>
    /// Asks, on the first receiving for an account, from which date packages are received.
    /// </summary>
    public interface ISelectPackagesFirstTimeForm : IDisposable
    {
        DialogResult ShowDialog(IWin32Window owner);

        [NotNull]
        SelectedPackageFirstTimeResult GetResult();
    }
}
