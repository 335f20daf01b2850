/*
 * Warrant error raised when a required warrant cannot be produced. As an
 * IProcessErrorAfterJobException it can carry an action that takes a session container.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base
{
    public class CannotCreateWarrantException : WarrantException, IProcessErrorAfterJobException
    {
        public CannotCreateWarrantException([CanBeNull] string serverMessage, IOrganization organization)
            : this(serverMessage, organization, null)
        {
        }

        public CannotCreateWarrantException([CanBeNull] string serverMessage, IOrganization organization, Action<ISessionContainer> processErrorWithTransaction)
            : base(serverMessage, organization)
        {
            ProcessErrorWithTransaction = processErrorWithTransaction;
        }

        /// <summary>
        /// This is null when the two-argument constructor is used, as WarrantToDCAssigner does.
        /// </summary>
        public Action<ISessionContainer> ProcessErrorWithTransaction { get; }
    }
}
