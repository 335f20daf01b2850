/*
 * Checks the warrant of a CheckTask against an IOrganization; the caller passes a callback that
 * takes an ISessionContainer and is named for error processing.
 */
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base
{
    public interface ICheckResultsWarrantValidator
    {
        void ValidateCheckResultWarrant(CheckTask checkTask, IOrganization organization, System.Action<ISessionContainer> processErrorWithTransaction);
    }
}
