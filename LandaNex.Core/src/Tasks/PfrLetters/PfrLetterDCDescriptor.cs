/*
 * Immutable descriptor of a PFR letter DC. It adds the DC's status and whether it holds an
 * acknowledgement document to the id and send-time flag kept by DCDescriptor, and the factory
 * fills it from query rows.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PfrLetters
{
    public class PfrLetterDCDescriptor : DCDescriptor
    {
        public PfrLetterDCDescriptor(
            Guid id,
            bool sendTimeIsNull,
            PfrLetterDCStatus status,
            bool containsAcknowledgementDocument
        )
            : base(id, sendTimeIsNull)
        {
            Status = status;
            ContainsAcknowledgementDocument = containsAcknowledgementDocument;
        }

        public PfrLetterDCStatus Status { get; }
        public bool ContainsAcknowledgementDocument { get; }
    }
}
