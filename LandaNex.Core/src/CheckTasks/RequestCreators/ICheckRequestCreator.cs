/*
 * Contract with two request builders over an IDC: a general check request and a warrant info
 * request. Both results are annotated not null.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data;


namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators
{
    public interface ICheckRequestCreator
    {
        [NotNull]
        CheckRequestDTO CreateFor([NotNull] IDC dc);

        [NotNull]
        CheckRequestDTO CreateWarrantInfoRequestFor([NotNull] IDC dc);
    }
}
