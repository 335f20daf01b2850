/*
 * log4net layout that writes session start and end marker lines, stamped with the local time at
 * which the header or footer is read.
 */
using System;
using JetBrains.Annotations;
using log4net.Layout;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    [UsedImplicitly]
    public class SessionPatternLayout : PatternLayout
    {
        public override string Header
        {
            get { return string.Format("[----- LOG SESSION START ({0}) -----]" + Environment.NewLine, FormattedCurrentDateTime); }
            // The setter stores the value in the base, but the getter ignores it, so configured
            // header text is never returned here.
            set { base.Header = value; }
        }

        public override string Footer
        {
            get { return string.Format("[----- LOG SESSION END ({0}) -----]" + Environment.NewLine + Environment.NewLine, FormattedCurrentDateTime); }
            set { base.Footer = value; }
        }

        private static string FormattedCurrentDateTime
        {
            get { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }
        }
    }
}
