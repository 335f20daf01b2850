/*
 * The base for ION send jobs. It binds the job to the circulation and its request document, treats
 * SendFnsIonRequestBaseTask or any subclass as the main task, reports the circulation's
 * organization as the subject and adds two account-update tasks.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    internal abstract class SendFnsIonRequestJobBase : SendDCJob
    {
        protected SendFnsIonRequestJobBase([NotNull] IFnsIonDC dc, [CanBeNull] IJobManager jobManager = null)
            : base(dc, dc.GetRequest(), jobManager)
        {
        }

        [Tools.InformationAttributes.OnlyForNHibernate]
        protected SendFnsIonRequestJobBase()
        {
        }

        public override bool IsMainTask(ITask task)
        {
            // The is-check also matches subclasses, so SendAutoFnsIonRequestTask counts as the
            // main task too.
            return task is SendFnsIonRequestBaseTask;
        }

        public override ISubject[] GetSubjects(IDCManager dcManager)
        {
            // The circulation is cast to the concrete FnsIonDC; if it is not found, an empty
            // subject array is returned instead of null.
            var dc = (FnsIonDC)dcManager.FindDC(DCId);
            return dc != null
                       ? new ISubject[] { dc.Organization }
                       : new ISubject[0];
        }

        protected override IEnumerable<Type> GetUpdateAccountTasksTypes()
        {
            // The tasks are yielded in order: the organization is reassigned first, then
            // CheckAccountDisabledTask checks whether the account is disabled.
            yield return typeof(ReassignOrganizationTask<IFnsIonManager>);
            yield return typeof(CheckAccountDisabledTask);
        }
    }
}
