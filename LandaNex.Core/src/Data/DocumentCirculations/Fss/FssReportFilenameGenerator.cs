/*
 * Builds names for FSS report files as "<actual reg number>_<EndPeriod year>_<two-digit end
 * month>". Sending uses the extension "ef4", while saving prefers the report's ReportId when it is
 * set.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss
{
    using System;

    public class FssReportFilenameGenerator : IFssReportFilenameGenerator
    {
        public string GetFilenameForSend(IFssReportDocument fssReportDocument)
        {
            return GetFilename(fssReportDocument, "ef4");
        }

        public string GetFilenameForSaving(IFssReportDocument fssReportDocument, string extension = "xml")
        {
            if(!string.IsNullOrEmpty(fssReportDocument.ReportId))
                return AddExtension(fssReportDocument.ReportId, extension);
            return GetFilename(fssReportDocument, extension);
        }

        private string GetFilename(IFssReportDocument fssReportDocument, string fileExtension)
        {
            var simpleFilename = string.Format("{0}_{1}_{2}", fssReportDocument.GetActualRegNumber(), fssReportDocument.EndPeriod.Year,
                                               GetQuartNum(fssReportDocument.EndPeriod.Month));
            return AddExtension(simpleFilename, fileExtension);
        }

        /// <summary>
        /// A null or empty extension leaves the name without a trailing dot.
        /// </summary>
        private string AddExtension(string str, string extension)
        {
            if(!string.IsNullOrEmpty(extension))
                return str + "." + extension;
            return str;
        }

        /// <summary>
        /// Only quarter-end months pass: month 9 becomes "09", month 5 throws ArgumentException,
        /// and month 0 or 13 throws ArgumentOutOfRangeException.
        /// </summary>
        private string GetQuartNum(int month)
        {
            if(month < 1 || month > 12)
            {
                throw new ArgumentOutOfRangeException("month");
            }
            if(month % 3 != 0)
            {
                throw new ArgumentException("month");
            }
            return month.ToString("00");
        }
    }
}
