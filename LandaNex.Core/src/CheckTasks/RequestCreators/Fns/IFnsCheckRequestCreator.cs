/*
 * Contract building a complete CheckRequestDTO for an IFns534ReportDC. The request is annotated as
 * never null.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns
{
    public interface IFnsCheckRequestCreator
    {
        [NotNull]
        CheckRequestDTO CreateFor([NotNull] IFns534ReportDC dc);
    }
}
