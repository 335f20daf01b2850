/*
 * Collects named XSLT parameters for an FNS 534 submission circulation; the argument is annotated
 * NotNull, so callers must not pass null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Fns534Submission
{
    public interface IFns534SubmissionXsltParamsExtractor
    {
        Dictionary<string, object> GetParams([NotNull] IFns534SubmissionDC dc);
    }
}
