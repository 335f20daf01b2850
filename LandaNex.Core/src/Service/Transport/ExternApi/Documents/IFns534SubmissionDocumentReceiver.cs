/*
 * Generic extern API document receiver fixed to FNS 534 submission circulations; adds no members.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Documents
{
    public interface IFns534SubmissionDocumentReceiver : IExternApiDocumentReceiver<IFns534SubmissionDC>
    {
    }
}
