/*
 * Identity translator: both directions return the name they receive, null included; the OTP
 * serializer uses it as the default for every naming domain.
 */
namespace TelnoVik.GARLENOR.Channel
{
    public class TrivialOtpTranslator : IOtpTranslator
    {
        #region IOtpTranslator Members

        public string ToInternalName(string externalName)
        {
            return externalName;
        }

        public string ToExternalName(string internalName)
        {
            return internalName;
        }

        #endregion
    }
}
