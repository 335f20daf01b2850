/*
 * A persisted job that checks the request document of an ION document circulation. The
 * constructors pass from the circulation to its request document and then to that document's Id,
 * so the job keeps only the circulation and document identifiers. Its tasks run in this order: an
 * access-rights check, then the ION API check, then whatever the base job adds. The API check is
 * treated as the main task. The job stays actual only while the base agrees, the circulation can
 * still be found and it reports that it can be checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    public class CheckIonRequestJob : PersistedDCJob
    {
        /// <summary>
        /// Takes the document from dc.GetRequest() and passes no job manager, so the job is bound
        /// to the circulation's current request.
        /// </summary>
        internal CheckIonRequestJob([NotNull] IFnsIonDC dc)
            : this(dc, dc.GetRequest(), null)
        {
        }

        private CheckIonRequestJob(
            [NotNull] IFnsIonDC dc, 
            [NotNull] IDocument document, 
            [CanBeNull] IJobManager jobManager
            )
            : this(dc, document.Id, jobManager)
        {
        }

        private CheckIonRequestJob(
            [NotNull] IFnsIonDC dc, 
            Guid documentId, 
            [CanBeNull] IJobManager jobManager
            )
            : base(JobType.jtStandard, dc, documentId, jobManager)
        {
        }
        
        /// <summary>
        /// Used for NHibernate materialization; it sets only the job type and leaves the
        /// circulation and document ids to be filled from storage.
        /// </summary>
        [Tools.InformationAttributes.OnlyForNHibernate]
        private CheckIonRequestJob()
            : base(JobType.jtStandard)
        {
        }

        public override string Text()
        {
            return "Проверка запроса";
        }

        public override bool IsMainTask(ITask task)
        {
            return task is CheckIonApiV2Task;
        }

        public override ISubject[] GetSubjects(IDCManager dcManager)
        {
            // GetDC is asked for the concrete FnsIonDC, and its organization becomes the single
            // subject of the job.
            var dc = GetDC<FnsIonDC>(dcManager);
            return new ISubject[] { dc.Organization };
        }

        public override IJobContinuationCapability GetJobContinuationCapability()
        {
            // An exception implementing IAccessRightsException ends the job instead of letting it
            // be repeated.
            return new NoRepeatForExceptionContinuationCapability<IAccessRightsException>();
        }

        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            // The circulation is looked up by id each time; if it has been removed, dc is null and
            // the job is no longer actual.
            var dc = dcManager.FindDC(DCId);
            return base.IsActual(dcManager, jobQueueEditor) && dc != null && dc.CanCheck;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // The access-rights check comes before CheckIonApiV2Task, so the API check runs only
            // after it, and the base task types are appended after both.
            return new[] { typeof(VerifyCheckAccessRightsTask<IFnsIonDC>), typeof(CheckIonApiV2Task) }.Concat(base.GetTaskTypesInternal());
        }

        protected override IEnumerable<Type> GetUpdateAccountTasksTypes()
        {
            yield return typeof(ReassignOrganizationTask<IFnsIonManager>);
        }
    }
}
