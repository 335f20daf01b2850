/*
 * Contract taking the signing ICertificate out of an IFns534DC. The argument and the certificate
 * are annotated not null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Warrant
{
    public interface ISignCertificateFromDCExtractor
    {
        [NotNull]
        ICertificate ExtractFrom([NotNull] IFns534DC dc);
    }
}
