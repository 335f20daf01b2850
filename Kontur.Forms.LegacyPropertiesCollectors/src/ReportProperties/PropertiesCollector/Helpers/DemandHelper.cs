/*
 * Parses a file name of six underscore-separated fields, anchored at both ends, and takes the
 * third field as the recipient id. If the name is null or does not match, both outputs stay null.
 */
using System.Text.RegularExpressions;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers
{
    public static class DemandHelper
    {
        public static void ParseIdFile(string idFile, out string taxpayerRecipientInn, out string taxpayerRecipientKpp)
        {
            taxpayerRecipientInn = null;
            taxpayerRecipientKpp = null;
            if (idFile == null)
                return;

            var m = Regex.Match(idFile, @"^([^_]+)_([^_]+)_(?<taxpayerRecipientId>\d{19}|\d{12})_(.{1,36})_(\d{8})_(.{1,36})$");
            if (m.Success)
            {
                var dashboardId = m.Groups["taxpayerRecipientId"].Value;
                // A 19-digit id splits into its first 10 digits and the remaining 9. A 12-digit id
                // goes whole to the first output, and the second stays null.
                if (dashboardId.Length == 19)
                {
                    taxpayerRecipientInn = dashboardId.Substring(0, 10);
                    taxpayerRecipientKpp = dashboardId.Substring(10);
                }
                else
                {
                    taxpayerRecipientInn = dashboardId;
                }
            }
        }
    }
}
