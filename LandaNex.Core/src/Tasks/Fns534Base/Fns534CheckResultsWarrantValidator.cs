/*
 * Checks a finished FNS-534 check task for a warrant-not-found protocol. If one is found, it
 * throws CannotCreateWarrantException with the task's error message (ending in a dot), the
 * organization and the callback. Unfinished tasks, tasks without result documents, and results
 * whose description says AutoNo pass silently.
 */
using System.Linq;

using KE.API.ExternDocflowServiceV2.CheckResultDescriptions;
using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base
{
    public class Fns534CheckResultsWarrantValidator : ICheckResultsWarrantValidator
    {
        public void ValidateCheckResultWarrant(CheckTask checkTask, IOrganization organization, System.Action<ISessionContainer> processErrorWithTransaction)
        {
            if(!checkTask.HasFinalState || checkTask.Result?.Documents == null)
                return;
            // An AutoNo warrant flag skips the protocol scan, so such a result never throws here.
            if(HasNeedWarrantAutoFlag(checkTask))
                return;
            if(HasWarrantNotFoundProtocol(checkTask))
                throw new CannotCreateWarrantException(checkTask.ErrorMessage.AddFinalDot(),
                                                       organization,
                                                       processErrorWithTransaction);
        }

        private bool HasNeedWarrantAutoFlag(CheckTask checkTask)
        {
            if(checkTask.Result?.TDescription is IFnsCheckResultDescription description)
                return description.NeedWarrantFlag == CheckWarrantOption.AutoNo;
            return false;
        }

        private bool HasWarrantNotFoundProtocol(CheckTask checkTask)
        {
            // True if any document has a protocol whose type starts with the warrant-not-found
            // URN. Documents with a null protocol list are skipped.
            return checkTask.Result.Documents.Any(
                doc => (doc.Protocols != null) &&
                       doc.Protocols.Any(protocol => protocol.Type.StartsWithSafely("urn:protocol:warrant-not-found")));
        }
    }
}
