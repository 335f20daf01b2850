/*
 * String modes for proxy settings: No, InternetExplorer or Own.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Constants
{
    [ComVisible(false)]
    public static class ProxySettingModeConstants
    {
        public const string No = "No";
        public const string InternetExplorer = "InternetExplorer";
        public const string Own = "Own";
    }
}
