/*
 * Holds the string keys and signature types of the older PFR mechanism: a DC type name, one shared
 * set of three signature types, correction type labels, document type keys and transaction type
 * keys. TransactionTypes also maps each of its transaction keys to a text for the user, and
 * GetUserText rejects any key the map lacks. The class carries the Obsolete attribute, so every
 * reference to it raises a compiler warning.
 */
using System;
using System.Collections.Generic;
using LandaNex.Common.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Format4
{
    [Obsolete("Значения старого механизма ПФР, используются для старых значений BadTransaction")]
    public static class PFRFormat4Constants
    {
        public const string DCType = "PFRReport";
        
        /// <summary>
        /// Returns the single shared instance, so every caller sees the same three
        /// SignatureTypeObsolete objects.
        /// </summary>
        public static SignatureTypesClass SignatureTypes
        {
            get { return SignatureTypesClass.Instance; }
        }

        public class SignatureTypesClass : DCConstants<SignatureTypeObsolete>
        {
            /// <summary>
            /// The constructor is private, so Instance, created once by the static initializer, is
            /// the only set. Each type is passed through the base GetOrCreate, and the property
            /// keeps whatever that call returns.
            /// </summary>
            private SignatureTypesClass()
            {
                Chief = GetOrCreate(new SignatureTypeObsolete("chief", "руководитель"));
                PFRBookkeeper = GetOrCreate(new SignatureTypeObsolete("pfrBookkeeper", "бухгалтер"));
                PFRRepresentative = GetOrCreate(new SignatureTypeObsolete("pfrRepresentative", "ПФР"));
            }

            public SignatureTypeObsolete Chief { get; private set; }
            public SignatureTypeObsolete PFRBookkeeper { get; private set; }
            public SignatureTypeObsolete PFRRepresentative { get; private set; }

            internal static readonly SignatureTypesClass Instance = new SignatureTypesClass();
        }

        /// <summary>
        /// These labels are const, so their values are compiled into every assembly that uses them.
        /// Changing one means rebuilding those callers.
        /// </summary>
        public static class CorrectionTypes
        {
            public const string Indefinite = "Не указан";
            public const string Initial = "Исходная";
            public const string Corrective = "Корректирующая";
            public const string Additional = "Дополняющая";
            public const string Abrogative = "Отменяющая";
            public const string Mixed = "Смешанная";
            public const string PensionAssignment = "Назначение пенсии";
            public const string Special = "Особая";
        }

        /// <summary>
        /// Some of these values, such as "reportAcknowledgement", "protocol" and "declineNotice",
        /// are also TransactionTypes keys. The enclosing class, not the string alone, tells which
        /// kind of key is meant.
        /// </summary>
        public static class DocumentTypes
        {
            public const string Attachment = "reportAttachment";
            public const string Bunch = "bunch";
            public const string ReportDescription = "reportDescription";
            public const string Info = "info";
            public const string ReportAcknowledgement = "reportAcknowledgement";
            public const string Protocol = "protocol";
            public const string ProtocolAppendix = "protocolAppendix";
            public const string DcLastError = "dcLastError";
            public const string ReportV2 = "reportV2";
            public const string ReportAcknowledgementV2 = "reportAcknowledgementV2";
            public const string ProtocolCheck = "protocolCheck";
            public const string ProtocolRefinementNotice = "protocolRefinementNotice";
            public const string ProtocolRefinementNoticeReceipt = "protocolRefinementNoticeReceipt";
            public const string DeclineNotice = "declineNotice";
        }

        public static class TransactionTypes
        {
            public const string Report = "report";
            public const string ReportSendError = "reportSendError";
            public const string ReportAcknowledgement = "reportAcknowledgement";
            public const string Protocol = "protocol";
            public const string ProtocolReceipt = "protocolReceipt";
            public const string ProtocolPositive = "protocolPositive";
            public const string ProtocolSuppositive = "protocolSuppositive";
            public const string ProtocolProviderReceipt = "protocolProviderReceipt";
            public const string ProtocolAbonentReceipt = "protocolAbonentReceipt";
            public const string DeclineNotice = "declineNotice";

            /// <summary>
            /// Looks the key up in map and throws an ArgumentException naming the key when the
            /// lookup gives null. Each of the ten transaction constants has an entry, so "protocol"
            /// yields "Протокол". A key in another case, such as "Protocol", is not found, because
            /// the dictionary uses the default case-sensitive comparer.
            /// </summary>
            public static string GetUserText(string transaction)
            {
                var result = map.GetOrDefault(transaction);
                if (result == null)
                    throw new ArgumentException(string.Format("Неизвестный тип транзакции: '{0}'", transaction), "transaction");
                return result;
            }

            /// <summary>
            /// Filled by a static initializer from the const keys above. A new transaction constant
            /// with no entry here makes GetUserText throw for that key.
            /// </summary>
            private static readonly IDictionary<string, string> map = new Dictionary<string, string>
                {
                    {Report, "Сведения ПФР"},
                    {ReportSendError, "Сообщение об ошибке"},
                    {ReportAcknowledgement, "Подтверждение о получении"},
                    {Protocol, "Протокол"},
                    {ProtocolReceipt, "Квитанция о получении протокола"},
                    {ProtocolPositive, "Протокол проверки"},
                    {ProtocolSuppositive, "Уведомление об устранении ошибок"},
                    {ProtocolProviderReceipt, "Уведомление о доставке протокола"},
                    {ProtocolAbonentReceipt, "Квитанция о получении протокола пользователем"},
                    {DeclineNotice, "Уведомление об отказе"},
                };
        }
    }
}
