using System;
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.ReportsSender.Jobs
{
    /// <summary>
    /// Asks for the period whose packages are received. The dates are UTC.
    /// </summary>
    public interface ISelectPackagesPeriodForm : IDisposable
    {
        DialogResult ShowDialog(IWin32Window owner);

        DateTime GetSelectedFromDateTime();

        DateTime GetSelectedToDateTime();
    }
}
