/*
 * Warrant error that WarrantToDCAssigner throws when the check response leaves the warrant
 * decision to the user.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base
{
    public class UnableDetectWarrantNeedsException : WarrantException
    {
        public UnableDetectWarrantNeedsException([CanBeNull] string serverMessage, IOrganization organization)
            : base(serverMessage, organization)
        {
        }
    }
}
