/*
 * Formats and tests document-kind indicators: the Build overloads produce a label fragment, and
 * the IsCorrective methods read indicators under two numbering conventions.
 */
using System;
using Kontur.FormsClassification;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    public static class VidDocHelper
    {
        /// <summary>
        /// A null value gives an empty fragment and non-numeric text gives the undetermined label.
        /// Zero gives the primary label; any other integer gives the corrective label quoting the
        /// original text, so "03" stays 03.
        /// </summary>
        public static string Build(string видДок)
        {
            if (видДок == null)
                return string.Empty;
            int корНомер;
            if (!int.TryParse(видДок, out корНомер))
                return "признак вида документа: не определён; ";
            return корНомер == 0
                       ? "признак вида документа: первичный; "
                       : "признак вида документа: корректирующий, номер корректировки " + видДок + "; ";
        }

        public static string Build(bool isCorrective)
        {
            return isCorrective ? "признак вида документа: корректирующий; " : "признак вида документа: первичный; ";
        }

        public static string Build(string призВидДок, string номерКорр)
        {
            // "1" or "01" forces the primary label; otherwise the correction number decides.
            return Build(призВидДок == null ? номерКорр : (призВидДок.TrimStart('0') == "1" ? "0" : номерКорр));
        }

        public static bool IsCorrective(string vidDocStr)
        {
            int vidDoc;
            if (int.TryParse(vidDocStr, out vidDoc))
                return vidDoc != 0;
            return false;
        }

        public static bool IsCorrective3Format(string vidDocStr)
        {
            int vidDoc;
            // Here 1 means primary, so 0 counts as corrective; non-numeric text gives false.
            if (int.TryParse(vidDocStr, out vidDoc))
                return vidDoc != 1;
            return false;
        }
    }
}
