/*
 * Exception type for database errors that carries a message and an inner exception, and whose help
 * link is the shared local-host FAQ topic.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService
{
    #region using

    using System;

    using TelnoVik.GARLENOR.LandaNex.Tools.GUIControls.UserHelpingControls;

    #endregion

    public class DbApplicationException : ApplicationException
    {
        public DbApplicationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        private static readonly string dbconnectionErrorsHelpLink = HelpTopics.FAQ_LocalHost;

        /// <summary>
        /// The setter ignores its value, so every instance reports the same link whatever a caller
        /// assigns.
        /// </summary>
        public override string HelpLink
        {
            get { return dbconnectionErrorsHelpLink; }
            set { }
        }
    }
}
