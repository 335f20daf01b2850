/*
 * Saves a date confirmation IDocument for a submission DC and its LandaNexDocflow, returning the
 * non-null document and passing the transaction id back through an out Guid.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Sending
{
    public interface IFns534SubmissionDateConfirmationDocumentSaver
    {
        [NotNull]
        IDocument Save([NotNull] IAccount account, [NotNull] IFns534SubmissionDC dc, [NotNull] LandaNexDocflow landaNexDocflow, out Guid dateConfirmationTransactionId);
    }
}
