/*
 * Defines letter transaction, subtype and document names, and converts them for display and
 * status. ConvertToLetterDCStatus and ConvertToUserRepresentation switch over the same three
 * DCSubTypes values. A new subtype must therefore be added to both, or the one left out will throw
 * for it. GetUserText, by contrast, never throws.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter
{
    public static class LetterConstants
    {
        public static class TransactionTypes
        {
            public const string Letter = "letter";
            /// <summary>
            /// The value is confirmation although the constant is named LetterConfirmation.
            /// DocumentTypes.Confirmation has the same value.
            /// </summary>
            public const string LetterConfirmation = "confirmation";

            public static string GetUserText(string transaction)
            {
                switch (transaction)
                {
                case Letter:
                    return "Письмо";
                case LetterConfirmation:
                    return "Подтверждение отправки";
                // Unknown or null transaction names get one generic Russian label, not an
                // exception and not the raw name.
                default:
                    return "Документ";
                }
            }
        }

        public static class DCSubTypes
        {
            public const string NewsLetter = "NewsLetter";
            public const string IncomingLetter = "IncomingLetter";
            public const string OutgoingLetter = "OutgoingLetter";

            public static LetterDCStatus ConvertToLetterDCStatus(string dcSubType)
            {
                switch (dcSubType)
                {
                case NewsLetter:
                    return LetterDCStatus.NewsLetter;
                case IncomingLetter:
                    return LetterDCStatus.Incoming;
                case OutgoingLetter:
                    // OutgoingLetter maps to LetterDCStatus.Sended, not to a status of the same
                    // name.
                    return LetterDCStatus.Sended;
                default:
                    // Also throws for null, where the concatenated subtype shows as empty. The
                    // exception names no parameter.
                    throw new ArgumentException("Неизвестный подтип ДО письма: " + dcSubType + ".");
                }
            }
        }

        public static class DCSubTypeUserRepresentations
        {
            /// <summary>
            /// These private labels share names with the DCSubTypes constants, which is why the
            /// case labels below qualify DCSubTypes explicitly. Unqualified names would match these
            /// Russian texts instead.
            /// </summary>
            private const string NewsLetter = "Рассылка";
            private const string IncomingLetter = "Входящее письмо";
            private const string OutgoingLetter = "Исходящее письмо";

            public static string ConvertToUserRepresentation(string dcSubType)
            {
                switch (dcSubType)
                {
                case DCSubTypes.NewsLetter:
                    return NewsLetter;
                case DCSubTypes.IncomingLetter:
                    return IncomingLetter;
                case DCSubTypes.OutgoingLetter:
                    return OutgoingLetter;
                default:
                    throw new ArgumentException("Неизвестный подтип ДО письма: " + dcSubType + ".");
                }
            }
        }

        public static class DocumentTypes
        {
            public const string Info = "info";
            public const string Body = "body";
            public const string Attachment = "attachment";
            public const string Confirmation = "confirmation";
        }
    }
}
