/*
 * Holds the string keys for letter circulations in both directions between organization and PFR:
 * circulation type names, transaction kinds with Russian display texts, a category label and
 * document type names.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PfrLetters
{
    public class PfrLetterConstants
    {
        public const string DCTypeToUpfr = "OrganizationToPFRLetter";
        public const string DCTypeFromUpfr = "PFRToOrganizationLetter";
       
        public class TransactionTypes
        {
            public const string Letter = "letter";
            public const string LetterAcknowledgement = "letterAcknowledgement";
            public const string DcLastError = "dcLastError";
            
            /// <summary>
            /// Maps a transaction kind to its user-facing Russian text; only Letter and
            /// LetterAcknowledgement have one.
            /// </summary>
            public static string GetUserText(string transaction)
            {
                switch (transaction)
                {
                    case Letter:
                        return "Письмо";
                    case LetterAcknowledgement:
                        return "Подтверждение получения письма";
                    default:
                        // DcLastError, null and any unknown value end here, and the transaction
                        // string itself is passed as the exception's parameter name.
                        throw new ArgumentOutOfRangeException(transaction);
                }
            }
        }

        public class Categories
        {
            public const string Retroconversion = @"Ретроконверсия";
        }

        public class DocumentTypes
        {
            public const string Body = "body";
            public const string Attachment = "attachment";
            public const string LetterDescription = "letterDescription";
            public const string Info = "info";
            public const string LetterAcknowledgement = "letterAcknowledgement";
            public const string TransportInfo = "transportInfo";
        }
    }
}
