/*
 * Holds fixed Russian display names for transactions, grouped into nested static classes by
 * docflow kind, so callers refer to a name by kind and role instead of by literal text. Every
 * member is a const string, so each value is compiled into the calling assemblies, and a changed
 * text needs those callers rebuilt. Many texts repeat across groups and even inside one group, so
 * a display text alone cannot tell which constant produced it, and a reverse lookup from text to
 * constant is ambiguous.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions
{
    /// <summary>
    /// A static container only: it holds no state and cannot be instantiated.
    /// </summary>
    public static class UserInterfaceTransactionName
    {
        /// <summary>
        /// Names not tied to one docflow kind. Error has the same text as Fss.Error and
        /// PfrReport.BPI.SendError.
        /// </summary>
        public static class Common
        {
            public const string Error = "Сообщение об ошибке";
            public const string UnknownDocuments = "Неизвестные документы";
        }

        /// <summary>
        /// Names for the ION request exchange. AcceptanceResultCommon is a neutral name kept beside
        /// the positive and negative variants.
        /// </summary>
        public static class Fns534Ion
        {
            public const string Request = "Запрос ИОН";
            /// <summary>
            /// Same text as Fns534Submission.ReceiptDateConfirmationAbonent, although only that one
            /// carries the Abonent suffix.
            /// </summary>
            public const string ReceiptDateConfirmation = "Извещение о получении подтверждения даты отправки";
            public const string ReceiptRequest = "Извещение о получении запроса ИОН инспекцией";
            public const string AcceptanceResultCommon = "Результат первичной проверки запроса ИОН";
            /// <summary>
            /// The positive and negative texts here match Fns534Submission.AcceptanceResultPositive
            /// and AcceptanceResultNegative exactly.
            /// </summary>
            public const string AcceptanceResultPositive = "Квитанция о приеме";
            public const string AcceptanceResultNegative = "Уведомление об отказе";
            public const string ReceiptAcceptanceResult = "Извещение о получении результата приема";
            public const string Response = "Ответ на запрос ИОН";
            public const string ReceiptResponse = "Извещение о получении ответа на запрос ИОН";
        }

        /// <summary>
        /// Names for the report exchange. Each constant ending in ReceiptAbonent is the
        /// taxpayer-viewed counterpart of the constant just before it, as its text states.
        /// </summary>
        public static class Fns534Report
        {
            /// <summary>
            /// "Отчет" is also the text of Fss.Report, SfrReport.Report and StatReport.Report.
            /// </summary>
            public const string Report = "Отчет";
            public const string DateConfirmationReceiptAbonent = "Просмотренное налогоплательщиком подтверждение даты отправки";
            public const string ReportReceipt = "Извещение о получении отчета инспекцией";
            public const string AcceptanceResult = "Результат первичной проверки отчета";
            public const string AcceptanceResultReceiptAbonent = "Просмотренный налогоплательщиком результат первичной проверки отчета";
            public const string ProcessingResult = "Результат обработки отчета";
            public const string ProcessingResultReceiptAbonent = "Просмотренный налогоплательщиком результат обработки отчета";
            /// <summary>
            /// A separate result pair for 2-NDFL data, kept beside the general AcceptanceResult
            /// pair.
            /// </summary>
            public const string AcceptanceResult2Ndfl = "Результат обработки сведений по 2-НДФЛ";
            public const string AcceptanceResultReceipt2NdflAbonent = "Просмотренный налогоплательщиком результат обработки сведений по 2-НДФЛ";
        }

        /// <summary>
        /// Names for the submission exchange. The two acceptance results reuse the Fns534Ion texts.
        /// </summary>
        public static class Fns534Submission
        {
            public const string Submission = "Представление";
            public const string AcceptanceResultPositive = "Квитанция о приеме";
            public const string AcceptanceResultNegative = "Уведомление об отказе";
            public const string ReceiptDateConfirmationAbonent = "Извещение о получении подтверждения даты отправки";
            public const string ReceiptSubmissionCu = "Извещение о получении представления инспекцией";
            public const string ReceiptAcceptanceResultAbonent = "Извещение о получении результата обработки представления";
        }

        /// <summary>
        /// Names for the FSS exchange. Report and Error match the texts used in other groups.
        /// </summary>
        public static class Fss
        {
            public const string Report = "Отчет";
            public const string Error = "Сообщение об ошибке";
            /// <summary>
            /// ProcessingResultNegative and ProcessingResultSuppositive share identical text, so
            /// the interface shows the same label for both and only the constant name tells them
            /// apart.
            /// </summary>
            public const string ProcessingResultNegative = "Протокол обработки отчета";
            public const string ProcessingResultSuppositive = "Протокол обработки отчета";
            public const string ProcessingResultPositive = "Квитанция";
        }

        /// <summary>
        /// PFR report names: shared ones at this level, plus two nested subgroups, BPI and EDOK,
        /// for names that differ between them.
        /// </summary>
        public static class PfrReport
        {
            public const string Report = "Сведения ПФР";
            public const string ReportAcknowledgement = "Подтверждение о получении";
            /// <summary>
            /// ProtocolPositive has the same text as BPI.ReportProtocol, BPI.ProtocolNegative and
            /// SfrReport.ProtocolCheck.
            /// </summary>
            public const string ProtocolPositive = "Протокол проверки";
            /// <summary>
            /// Same text as SfrReport.ProtocolRefinementNoticeReceipt.
            /// </summary>
            public const string ProtocolReceipt = "Уведомление о доставке протокола";

            /// <summary>
            /// ReportProtocol and ProtocolNegative here share one text, which also equals
            /// ProtocolPositive in the enclosing class.
            /// </summary>
            public static class BPI
            {
                public const string SendError = "Сообщение об ошибке";
                public const string ReportProtocol = "Протокол проверки";
                public const string ProtocolNegative = "Протокол проверки";
            }

            /// <summary>
            /// ReportDeclineNotice has the same text as StatReport.ProtocolNegative and both
            /// AcceptanceResultNegative constants.
            /// </summary>
            public static class EDOK
            {
                public const string ProtocolSuppositive = "Уведомление об устранении ошибок";
                public const string ReportDeclineNotice = "Уведомление об отказе";
            }
        }

        /// <summary>
        /// SFR report names. Unlike PfrReport, this group has no nested subgroups.
        /// </summary>
        public static class SfrReport
        {
            public const string Report = "Отчет";
            public const string Acknowledgement = "Уведомление о доставке отчета";
            public const string DeclineNotice = "Уведомление об отказе в приеме пакета";
            public const string ImpossibleDeliveryNotice = "Уведомление о невозможности доставки документа";
            public const string ProtocolCheck = "Протокол проверки";
            public const string ProtocolRefinementNotice = "Уведомление об устранении ошибок и (или) несоответствий";
            public const string ProtocolRefinementNoticeReceipt = "Уведомление о доставке протокола";
            public const string ProtocolAbonentReceipt = "Подтверждение получения протокола проверки";
        }

        /// <summary>
        /// Statistics report names in two sets: the original Positive, Negative and Receipt
        /// protocol names, and the V2 set with four outcomes plus a receipt.
        /// </summary>
        public static class StatReport
        {
            public const string Report = "Отчет";
            public const string ReportReceipt = "Извещение о получении отчета";
            public const string ProtocolPositive = "Уведомление о приеме";
            public const string ProtocolNegative = "Уведомление об отказе";
            public const string ProtocolReceipt = "Извещение о получении уведомления";
            public const string ProtocolV2Positive = "Уведомление о приеме в обработку";
            public const string ProtocolV2Negative = "Уведомление о несоответствии формату";
            public const string ProtocolV2Precise = "Уведомление об уточнении";
            public const string ProtocolV2Reject = "Уведомление об отклонении";
            /// <summary>
            /// Same text as ProtocolReceipt, so a receipt label does not reveal which protocol set
            /// it belongs to.
            /// </summary>
            public const string ProtocolV2Receipt = "Извещение о получении уведомления";
        }
    }
}
