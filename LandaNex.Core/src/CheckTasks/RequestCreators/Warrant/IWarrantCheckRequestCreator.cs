/*
 * Contract building the warrant CheckRequestDTO for an IFns534DC. The argument and the request are
 * annotated not null.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Warrant
{
    public interface IWarrantCheckRequestCreator
    {
        [NotNull]
        CheckRequestDTO CreateFor([NotNull] IFns534DC dc);
    }
}
