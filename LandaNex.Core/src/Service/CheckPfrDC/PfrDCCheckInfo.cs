/*
 * Holds the state of one check session: its id, its password and its current status.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    public class PfrDCCheckInfo
    {
        /// <summary>
        /// The session id and password must be non-null; only the status can change after
        /// construction.
        /// </summary>
        public PfrDCCheckInfo([NotNull]string sessionId, CheckPfrDCStatus checkPfrDcStatus, [NotNull]string password)
        {
            if(sessionId == null)
                throw new System.ArgumentNullException("sessionId");
            if(password == null)
                throw new System.ArgumentNullException("password");
            SessionId = sessionId;
            CheckPfrDcStatus = checkPfrDcStatus;
            Password = password;
        }

        public string SessionId { get; private set; }
        public CheckPfrDCStatus CheckPfrDcStatus { get; set; }
        public string Password { get; private set; }
    }
}
