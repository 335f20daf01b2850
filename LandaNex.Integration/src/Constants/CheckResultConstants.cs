/*
 * String codes for a check outcome, ranging from OK through Warning to Error.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Constants
{
    [ComVisible(false)]
    public static class CheckResultConstants
    {
        public const string OK = "OK";
        public const string Warning = "Warning";
        public const string Error = "Error";
    }
}
