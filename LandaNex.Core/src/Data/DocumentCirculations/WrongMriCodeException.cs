/*
 * Exception for an MRI code mismatch. Its message shows the expected and found codes, each passed
 * through ToUIFriendly first.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class WrongMriCodeException : System.ApplicationException
    {
        public WrongMriCodeException(string settingMriCode, string documentMriCode)
            : base(string.Format("Не совпадают коды МРИ. В настройках указан \"{0}\", а в документе \"{1}\".", settingMriCode.ToUIFriendly(), documentMriCode.ToUIFriendly()))
        {
        }
    }
}
