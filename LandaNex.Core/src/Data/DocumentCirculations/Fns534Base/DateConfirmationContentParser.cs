/*
 * Reads a send-date confirmation XML lazily. The first call to any getter parses the content and
 * caches the KND code, send time, inspection code and report file name in fields, and later calls
 * return those cached values. A failed parse is logged rather than thrown and still marks the
 * object as parsed, so parsing is never retried.
 */
using System;
using System.Xml.XPath;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools;
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base
{
    internal class DateConfirmationContentParser : IReportDateConfirmationContentParser
    {
        public DateConfirmationContentParser([NotNull] IData confirmationContent)
        {
            this.confirmationContent = confirmationContent;
        }

        public string GetKnd()
        {
            ParseIfNeeded();
            return knd;
        }

        public Nullable<DateTime> GetSendTime()
        {
            ParseIfNeeded();
            return sendTime;
        }

        public string GetInspectionCode()
        {
            ParseIfNeeded();
            return inspectionCode;
        }

        public string GetReportName()
        {
            ParseIfNeeded();
            return reportName;
        }

        private void ParseIfNeeded()
        {
            // parsed is set in the finally block, so after an exception the getters return the
            // fields assigned before the failure and null for the rest.
            if (parsed)
                return;

            try
            {
                using (var stream = confirmationContent.GetStream())
                {
                    var xpathDoc = new XPathDocument(stream);
                    var xpathNav = xpathDoc.CreateNavigator();
                    // SelectSingleNode returns null for a missing node, so reading Value throws
                    // and lands in the catch. Fields are filled in this order, so an early failure
                    // leaves all later ones null.
                    knd = xpathNav.SelectSingleNode("/Файл/Документ/@КНД").Value;

                    var dateConfirm = xpathNav.SelectSingleNode("/Файл/Документ/СведПодтв");
                    var dateStr = dateConfirm.GetAttribute("ДатаОтпр", string.Empty);
                    var timeStr = dateConfirm.GetAttribute("ВремяОтпр", string.Empty);
                    sendTime = DateTimeFormats.Build(dateStr, timeStr, "dd.MM.yyyy HH.mm.ss");
                    // Takes the first СведОтпрФайл child whose ИмяПостФайла contains neither
                    // 'NO_DOVER' nor 'ON_DOV', using a case-sensitive substring match; if none
                    // qualifies, reportName stays null and no error is raised.
                    var reportFileSendInfo = dateConfirm.SelectSingleNode("СведОтпрФайл[not(contains(@ИмяПостФайла, 'NO_DOVER')) and not(contains(@ИмяПостФайла, 'ON_DOV'))]");
                    if (reportFileSendInfo != null)
                        reportName = reportFileSendInfo.GetAttribute("ИмяПостФайла", string.Empty);

                    inspectionCode = xpathNav.SelectSingleNode("/Файл/Документ/СвПолДок/ОтпрНО/@КодНО").Value;
                }
            }
            catch (Exception ex)
            {
                log.Error("При разборе подтверждения даты отправки произошла ошибка.", ex);
            }
            finally
            {
                parsed = true;
            }
        }

        private static readonly ILog log = LogManager.GetLogger(string.Empty);

        private readonly IData confirmationContent;
        private bool parsed = false;
        private string knd;
        private DateTime? sendTime;
        private string inspectionCode;
        private string reportName;
    }
}
