/*
 * Checks the file names of a non-null set of submission attachments; Check returns nothing.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission
{
    public interface IFns534SubmissionAttachmentsFileNameChecker
    {
        void Check([NotNull] IEnumerable<IFileDocumentProxy> attachments);
    }
}
