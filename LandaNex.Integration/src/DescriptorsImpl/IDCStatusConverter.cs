/*
 * Converts a core DCUIStatus into the status string handed to integration callers; neither input
 * nor output may be null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl
{
    [ComVisible(false)]
    public interface IDCStatusConverter
    {
        [NotNull]
        string ConvertForIntegration([NotNull] DCUIStatus dCUIStatus);
    }
}
