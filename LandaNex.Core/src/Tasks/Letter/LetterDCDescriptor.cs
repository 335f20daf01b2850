/*
 * Holds what is known about one letter document circulation: the base id and send-time flag, plus
 * its status, whether a confirmation document exists and the transaction values of its unknown
 * documents. Every property is set once in the constructor.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter
{
    public class LetterDCDescriptor : DCDescriptor
    {
        public LetterDCDescriptor(Guid dcID, bool sendTimeIsNull, [NotNull] LetterDCStatus status, bool containsConfirmationDocument,
                                  string[] unknownTransactions)
            : base(dcID, sendTimeIsNull)
        {
            Status = status;
            ContainsConfirmationDocument = containsConfirmationDocument;
            // The array reference is stored as passed, not copied.
            UnknownTransactions = unknownTransactions;
        }

        public LetterDCStatus Status { get; private set; }

        public bool ContainsConfirmationDocument { get; private set; }

        public string[] UnknownTransactions { get; private set; }
    }
}
