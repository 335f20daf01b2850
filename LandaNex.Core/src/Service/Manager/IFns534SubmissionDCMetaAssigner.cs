/*
 * Declares copying metadata onto a submission DC from a LandaNexFnsDocument, so callers must parse
 * the document before calling.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IFns534SubmissionDCMetaAssigner
    {
        void AssignToDCFromDocument([NotNull] IFns534SubmissionDC dc, [NotNull] LandaNexFnsDocument parsedSubmissionDocument);
    }
}
