/*
 * Contract building the main CheckDocumentDTO of a warrant check from an IFns534DC. The result is
 * annotated never null.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Warrant
{
    public interface IWarrantCheckMainDocumentCreator
    {
        [NotNull]
        CheckDocumentDTO CreateFor([NotNull] IFns534DC dc);
    }
}
