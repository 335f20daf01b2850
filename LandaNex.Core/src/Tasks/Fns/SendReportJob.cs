/*
 * SendReportJob describes sending an FNS report. Its tasks run in this order: the before-send
 * tasks from SendDCJobMixin, send access-rights verification, SendReportTask, then the base tasks.
 * The job stays actual while its document circulation exists and CanSend holds, and it is not
 * repeated after an access-rights exception. SendReportTask does the work. It loads the document
 * circulation, then validates and saves file names and assigns a warrant to a new document
 * circulation that lacks one. Next it checks the account's MRI code against the formats document
 * and requires an inspection. Finally it hands off to ISendReportTaskImpl together with the
 * account's admin cryptography certificates.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.CertificatesInquiring;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public class SendReportJob : FnsReportDCJob, ISendDCJob
    {
        /// <summary>
        /// The report of dc becomes the parent document, so dc must not be null; no job manager is
        /// passed.
        /// </summary>
        public SendReportJob([NotNull] IFnsReportDC dc)
            : base(JobType.jtStandard, dc.GetReport(), null)
        {
        }

        public SendReportJob([NotNull] IFnsReportDC dc, [CanBeNull] IJobManager jobManager)
            : base(JobType.jtStandard, dc.GetReport(), jobManager)
        {
        }

        [OnlyForNHibernate]
        protected SendReportJob()
            : base(JobType.jtStandard)
        {
        }

        public override bool IsMainTask(ITask task)
        {
            return task is SendReportTask;
        }

        public override ISubject[] GetSubjects(IDCManager dcManager)
        {
            var dc = (IFnsReportDC)dcManager.FindDC(DCId);
            if (dc == null)
                return new ISubject[0];
            // Each call publishes a DCUpdatedEvent for the found document circulation as a side
            // effect, before the organization is returned.
            KEContainer.Instance.Get<INotificationBus>().Notify(new DCUpdatedEvent(dc));
            return new ISubject[] { dc.Organization };
        }

        public override JobContinuationCapability.IJobContinuationCapability GetJobContinuationCapability()
        {
            return new JobContinuationCapability.NoRepeatForExceptionContinuationCapability<Service.Transport.AccessRights.IAccessRightsException>();
        }

        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            var dc = dcManager.FindDC(DCId);
            // The base condition comes first; a missing document circulation, or one whose CanSend
            // is false, makes the job no longer actual.
            return base.IsActual(dcManager, jobQueueEditor) && dc != null && dc.CanSend;
        }

        public override JobCategory JobCategory
        {
            get { return JobCategory.DCSending; }
        }

        protected override IEnumerable<System.Type> GetTaskTypesInternal()
        {
            // Mixin tasks come first, then the access check, so SendReportTask never runs before
            // rights are verified; the base tasks come last.
            return SendDCJobMixin.GetBeforeSendDCTasks(this).Concat(
                    new[]
                        {
                            typeof (VerifySendAccessRightsTask<IFnsDC>),
                            typeof (SendReportTask),
                        }).Concat(base.GetTaskTypesInternal());
        }

        protected override string Name
        {
            get { return "Отправка отчета в инспекцию"; }
        }

        protected override IEnumerable<System.Type> GetUpdateAccountTasksTypes()
        {
            // When the account is updated, SmartUpdateAccountTask runs before
            // CheckAccountDisabledTask.
            yield return typeof(SmartUpdateAccountTask);
            yield return typeof(CheckAccountDisabledTask);
        }
    }

    public class SendReportTask : Task
    {
        private readonly ISendReportTaskImpl taskImpl;
        private readonly IDCManager dcManager;
        private readonly IFnsDocumentFilenameManager filenameManager;
        private readonly IWarrantToDCAssigner warrantToDcAssigner;
        private readonly IFormatsDocumentGetter formatsDocumentGetter;
        private readonly ICertificatesInquirer certificatesInquirer;
        private readonly IFnsDocumentMriCodeChecker mriCodeChecker;

        public SendReportTask(
            ISendReportTaskImpl taskImpl,
            IDCManager dcManager,
            IFnsDocumentFilenameManager filenameManager,
            IWarrantToDCAssigner warrantToDcAssigner,
            IFormatsDocumentGetter formatsDocumentGetter,
            ICertificatesInquirer certificatesInquirer,
            IFnsDocumentMriCodeChecker mriCodeChecker)
        {
            this.taskImpl = taskImpl;
            this.dcManager = dcManager;
            this.filenameManager = filenameManager;
            this.warrantToDcAssigner = warrantToDcAssigner;
            this.formatsDocumentGetter = formatsDocumentGetter;
            this.certificatesInquirer = certificatesInquirer;
            this.mriCodeChecker = mriCodeChecker;
        }

        protected override object DoExecute(IJob job)
        {
            var account = job.GetAccount();
            // The cast assumes an IDCJob, and the document circulation is loaded as an FNS 534
            // report.
            var dc = ((IDCJob)job).GetDC<IFns534ReportDC>(dcManager);
            var report = dc.GetReport();
            // The steps run in order: file names, then warrant, then MRI code. An exception from
            // any step stops DoExecute before the send implementation is called.
            SaveFilename(dc, report);
            AssignWarrantIfNecessary(account, dc);
            CheckMriCode(account, report);
            // This check runs after file names are saved and a warrant may have been assigned, so
            // those changes can already exist when it throws.
            if (dc.Inspection == null)
            {
                throw new System.ApplicationException(string.Format("Не определена инспекция для документооборота {0}", dc));
            }
            // Returns whatever the send implementation returns; the certificates are fetched for
            // the account just before the call.
            return taskImpl.Execute(dc, account, certificatesInquirer.GetAdminCryptographyCertificates(account));
        }

        private void SaveFilename(IFns534ReportDC dc, IReport report)
        {
            var reportAttachments = dc.FindDocuments<ReportAttachmentDocument>();
            // Each report attachment is reduced to an (attachment type, file name) pair and
            // validated together with the report's own file name.
            filenameManager.ValidateFilenames(report.FileName, reportAttachments.Select(att => new LandaNexTuple<ReportAttachmentType, string>(att.AttachmentType, att.FileName)).ToList());
            // Saving runs only after ValidateFilenames has returned.
            filenameManager.SaveFilename(report);
        }

        private void AssignWarrantIfNecessary(IAccount account, IFns534ReportDC dc)
        {
            // A warrant is assigned only when none is set and the status is New; an existing
            // warrant is never replaced.
            if (dc.Warrant == null && dc.Fns534Status == Fns534ReportDCStatus.New)
            {
                warrantToDcAssigner.Assign(dc, dc.Organization, account);
            }
        }

        private void CheckMriCode(IAccount account, IReport report)
        {
            // The cast requires the formats document to be a LandaNexFnsDocument; any other type
            // throws InvalidCastException.
            var document = (LandaNexFnsDocument)formatsDocumentGetter.Get(report);
            mriCodeChecker.CheckMriCode(account.MriCode, document);
        }
    }
}
