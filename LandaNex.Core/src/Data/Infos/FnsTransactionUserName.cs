/*
 * Maps a transaction name to a Russian display label. Each lookup is an ordered chain of string
 * equality checks against known transaction type names, and it falls back to a generic
 * unknown-document label when nothing matches. The first class checks MNSReport type names. The
 * second checks GnivcReport type names and is the one FnsGprPackageInfo uses.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.GnivcReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Infos
{
    internal static class FnsTransactionUserName
    {
        /// <summary>
        /// The string == operator compares values ordinally and case-sensitively. A name that
        /// differs only in letter case from a known type therefore gets the fallback label.
        /// </summary>
        public static string GetDocumentUserText(string transactionName)
        {
            if(transactionName == Data.MNSReport.MNSReportDC.TransactionTypes.Report.Name)
                return "Отчет";
            if(transactionName == Data.MNSReport.MNSReportDC.TransactionTypes.Confirmation.Name)
                return "Подтверждение спецоператора";
            // ReportForChecking gets the same label as Report, so the returned text alone cannot
            // tell these two apart.
            if(transactionName == Data.MNSReport.MNSReportDC.TransactionTypes.ReportForChecking.Name)
                return "Отчет";
            if(transactionName == Data.MNSReport.MNSReportDC.TransactionTypes.ProviderProtocol.Name)
                return "Результат проверки спецоператора";
            if(transactionName == Data.MNSReport.MNSReportDC.TransactionTypes.ConfirmationOrganizationSignature.Name)
                return "Квитанция о получении подтверждения спецоператора";
            if(transactionName == Data.MNSReport.MNSReportDC.TransactionTypes.ReportSignature.Name)
                return "Квитанция о получении отчета";
            if(transactionName == Data.MNSReport.MNSReportDC.TransactionTypes.Protocol.Name)
                return "Протокол контроля инспекции";
            if(transactionName == Data.MNSReport.MNSReportDC.TransactionTypes.ProtocolSignature.Name)
                return "Квитанция о получении протокола инспекции";
            // This fallback is returned for any name not matched above, including names from other
            // docflow kinds.
            return "Неизвестный документ";
        }
    }

    /// <summary>
    /// Unlike its sibling, this class is not declared static, but it exposes only a static method.
    /// </summary>
    internal class FnsGprTransactionUserName
    {
        public static string GetDocumentUserText(string transactionName)
        {
            // Reads the GnivcReport transaction type set once into a local, so the chain below
            // compares against one set.
            var transactionTypes = DCTypes.GnivcReport.TransactionTypes;

            if(transactionName == transactionTypes.Report.Name)
                return "Отчет";
            if(transactionName == transactionTypes.Confirmation.Name)
                return "Подтверждение спецоператора";
            if(transactionName == transactionTypes.ConfirmationReceipt.Name)
                return "Квитанция о получении подтверждения спецоператора";
            if(transactionName == transactionTypes.ReportReceipt.Name)
                return "Квитанция о получении отчета";
            if(transactionName == transactionTypes.SavedReportReceipt.Name)
                return "Просмотренная налогоплательщиком квитанция о получении отчета";
            if(transactionName == transactionTypes.Protocol.Name)
                return "Протокол контроля инспекции и отправка Квитанции о получении протокола";
            if(transactionName == transactionTypes.ProtocolReceipt.Name)
                return "Подписанный налогоплательщиком протокол контроля инспекции";
            if(transactionName == transactionTypes.Notification.Name)
                return "Уведомление об уточнении";
            if(transactionName == transactionTypes.SavedNotification.Name)
                return "Просмотренное налогоплательщиком уведомление об уточнении";
            // Names outside the nine GnivcReport types end here with the same fallback label as
            // the MNSReport lookup.
            return "Неизвестный документ";
        }
    }
}
