/*
 * Display names for documents, grouped by nested static classes per circulation kind: shared
 * Fns534 names, the ION and submission cases, Fss, Pfr with its BPI and EDOK subsets, Sfr, and
 * stat reports with V1 and V2 protocol sets. The values are const strings, so they are compiled
 * into every referencing assembly, and a change only reaches callers once those are rebuilt.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Documents
{
    public static class UserInterfaceDocumentName
    {
        /// <summary>Названия документов ЕГРЮЛ, общие для ION и для Представления</summary>
        public static class Fns534Common
        {
            /// <summary>Наименование положительного квитка от ФНС(Заявка принятия)</summary>
            public const string AcceptanceResultPositive = "Квитанция о приеме";

            /// <summary>Наименование отрицательного квитка от ФНС(Заявка отрицания)</summary>
            public const string AcceptanceResultNegative = "Уведомление об отказе";
        }

        /// <summary>Названия, которыми пользователь может именовать документы ЕГРЮЛ в интерфейсах(случай ION)</summary>
        public static class Fns534Ion
        {
            /// <summary>Наименование запроса</summary>
            public const string Request = "Запрос";
        }

        /// <summary>Названия, которыми пользователь может именовать документы ЕГРЮЛ в интерфейсах(случай Представления)</summary>
        public static class Fns534Submission
        {
            /// <summary>Наименование "Представления"</summary>
            public const string Submission = "Представление";
        }

        /// <summary>
        /// Fss display names. The Report text is the same as Sfr.Report and StatReport.Report, so
        /// the text alone does not tell which circulation a document belongs to.
        /// </summary>
        public static class Fss
        {
            public const string Report = "Отчет";
            public const string DateConfirmation = "Подтверждение даты отправки";
            /// <summary>
            /// Error has the same text as Pfr.BPI.SendError, while ErrorReceipt is a separate
            /// processing-protocol name.
            /// </summary>
            public const string Error = "Сообщение об ошибке";
            public const string ErrorReceipt = "Протокол обработки отчета";
            public const string Receipt = "Квитанция";
        }

        /// <summary>
        /// Подходит и для протокола проверки, и для квитанции об отказе
        /// </summary>
        public static class Pfr
        {
            public const string Report = "Сведения ПФР";
            public const string ReportAcknowledgement = "Подтверждение о получении";
            /// <summary>
            /// ProtocolPositive has the same text as BPI.ReportProtocol and Sfr.ProtocolCheck;
            /// ProtocolReceipt matches Sfr.ProtocolRefinementNoticeReceipt.
            /// </summary>
            public const string ProtocolPositive = "Протокол проверки";
            public const string ProtocolReceipt = "Уведомление о доставке протокола";

            /// <summary>
            /// Names used only for the BPI exchange.
            /// </summary>
            public static class BPI
            {
                public const string SendError = "Сообщение об ошибке";
                public const string ReportProtocol = "Протокол проверки";
            }

            /// <summary>
            /// Names used for the EDOK exchange. ReportDeclineNotice has the same text as
            /// Fns534Common.AcceptanceResultNegative and StatReport.ProtocolNegative.
            /// </summary>
            public static class EDOK
            {
                public const string ProtocolSuppositive = "Уведомление об устранении ошибок";
                public const string ReportDeclineNotice = "Уведомление об отказе";
            }
        }

        /// <summary>
        /// Sfr names cover the report, its delivery, decline and non-delivery notices, the check
        /// protocol, the refinement notice and its receipt, and the package description.
        /// </summary>
        public static class Sfr
        {
            public const string Report = "Отчет";
            public const string Acknowledgement = "Уведомление о доставке отчета";
            public const string DeclineNotice = "Уведомление об отказе в приеме пакета";
            public const string ImpossibleDeliveryNotice = "Уведомление о невозможности доставки документа";
            public const string ProtocolCheck = "Протокол проверки";
            public const string ProtocolRefinementNotice = "Уведомление об устранении ошибок и (или) несоответствий";
            public const string ProtocolRefinementNoticeReceipt = "Уведомление о доставке протокола";
            public const string PackageDescription = "Опись содержания пакета";
        }

        public static class StatReport
        {
            public const string ProviderProtocol = "Результат проверки спецоператора";
            /// <summary>
            /// Report and DateConfirmation repeat the Fss texts exactly.
            /// </summary>
            public const string Report = "Отчет";
            public const string DateConfirmation = "Подтверждение даты отправки";
            public const string ReportDeliveryNotification = "Извещение о получении отчета";

            #region V1
            /// <summary>
            /// V1 protocol names. ProtocolReceipt equals ProtocolV2Receipt, so both protocol
            /// versions show the same receipt name.
            /// </summary>
            public const string DeliveryNotification = "Извещение о получении";
            public const string ProtocolPositive = "Уведомление о приеме";
            public const string ProtocolNegative = "Уведомление об отказе";
            public const string ProtocolReceipt = "Извещение о получении уведомления";
            #endregion

            #region V2
            /// <summary>
            /// V2 protocol names: acceptance into processing, format mismatch, clarification and
            /// rejection notices, plus the receipt name shared with V1.
            /// </summary>
            public const string ProtocolV2Positive = "Уведомление о приеме в обработку";
            public const string ProtocolV2Negative = "Уведомление о несоответствии формату";
            public const string ProtocolV2Precise = "Уведомление об уточнении";
            public const string ProtocolV2Reject = "Уведомление об отклонении";
            public const string ProtocolV2Receipt = "Извещение о получении уведомления";
            #endregion
        }
    }
}
