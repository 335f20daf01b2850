/*
 * Defines an obligatory job that sends the receipt for a PFR protocol within a DC.
 * SendPFRProtocolSignatureTask runs ahead of the base task types. The subject is the DC's PFR
 * inspection, given an alternative certificate that is taken lazily from the protocol document's
 * PFR representative signature. The job stays actual only while the base agrees and no request
 * package job for "protocolReceipt" is queued for the same DC. Its continuation capability blocks
 * execution and skipping of a failed job whose exception chain holds
 * SaveOnlyFlagMismatchException, and allows such a job to be cancelled. The displayed text is
 * produced through a JobTextAccessor that wraps GetText.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;
using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    /// <summary>
    /// Job на отправку подтверждения получения протокола  
    /// В новом порядке является последовательностью 2х задач, последняя из которых не может быть выполнена,
    /// если предыдущая была выполнена частично (отсутствует сейв в провайдер)
    /// Задача помечена атрибутом <see cref="ObsoleteAttribute"/>
    /// </summary>
    [Obsolete("Старый механизм получения PFR. Для тестов")]
    internal class SendPFRProtocolSignatureJob : PFRReportJob
    {
        public SendPFRProtocolSignatureJob(IPFRReportDC dc, IJobManager jobManager, Guid protocolId)
            : base(JobType.jtObligatory, dc, protocolId, jobManager)
        {
            // Both constructors build the accessor, because the field is readonly and marked
            // NotNull, and Text reads it without a check.
            textAccessor = new JobTextAccessor(GetText);
        }

        [OnlyForNHibernate]
        private SendPFRProtocolSignatureJob()
            : base(JobType.jtObligatory)
        {
            textAccessor = new JobTextAccessor(GetText);
        }

        public override string Text()
        {
            return textAccessor.GetText();
        }

        public override ISubject[] GetSubjects(IDCManager dcManager)
        {
            var dc = GetDC<IPFRReportDC>(dcManager);
            var organization = dc.PfrInspection;
            
            var proctocol = dc.GetDocument(DocumentId);

            // The lambda captures the protocol document, so the certificate lookup runs only when
            // the organization asks for the alternative certificate.
            organization.SetAlternativeCertificate(() => proctocol.FindSignatureCertificate(PFRFormat4Constants.SignatureTypes.PFRRepresentative));
            return new ISubject[] { organization };
        }

        public override bool IsMainTask(ITask task)
        {
            return task is SendPFRProtocolSignatureTask;
        }

        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            // The queue is checked before base.IsActual and regardless of its result. If a
            // matching receipt request job already exists for this DC, the job is no longer
            // actual.
            var isSendReceiptJobExist = RequestPackageJobUtility.ContainsRequestPackageJob(jobQueueEditor, DCId, @"protocolReceipt");
            return base.IsActual(dcManager, jobQueueEditor) && !isSendReceiptJobExist;
        }

        public override IJobContinuationCapability GetJobContinuationCapability()
        {
            // Each call returns a new capability with its own InnerExceptionFinder.
            return new SendPFRProtocolSignatureJobContinuationCapability(new InnerExceptionFinder());
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            var innerTaskTypes = new[] {typeof(SendPFRProtocolSignatureTask)};
            return innerTaskTypes.Concat(base.GetTaskTypesInternal());
        }

        private string GetText()
        {
            // With no DC or an empty short name, the text has no suffix. A short name "X" produces
            // the base text followed by " (X)".
            var name = DC != null ? ((IPFRReportDC)DC).GetFormsShortName() : string.Empty;
            var title = !string.IsNullOrEmpty(name) ? " (" + name + ")" : string.Empty;

            var text = "Отправка квитанции о получении протокола";
            return text + title;
        }

        [NotNull]
        private readonly JobTextAccessor textAccessor;

        private class SendPFRProtocolSignatureJobContinuationCapability : DefaultJobContinuationCapability
        {
            public SendPFRProtocolSignatureJobContinuationCapability([NotNull] IInnerExceptionFinder exceptionFinder)
            {
                // The finder is required, because MeetsCancellationConditions uses it on every
                // query.
                if(exceptionFinder == null) throw new ArgumentNullException(nameof(exceptionFinder));
                this.exceptionFinder = exceptionFinder;
            }

            public override bool CanExecute(IJob job)
            {
                // Execution and skipping are both refused when the cancellation conditions hold,
                // whatever the base rules allow.
                return base.CanExecute(job) && !MeetsCancellationConditions(job);
            }

            public override bool CanSkip(IJob job)
            {
                return base.CanSkip(job) && !MeetsCancellationConditions(job);
            }

            public override bool CanCancel(IJob job)
            {
                // Если этот job нельзя отменять по каким-то из базовых правил, отменяем его на том основании,
                // что квитанция была отправлена, но документ не был сохранён из-за отсутствия специального флага в запросе на сингнал
                return base.CanCancel(job) || MeetsCancellationConditions(job);
            }

            private bool MeetsCancellationConditions(IJob job)
            {
                // Both parts must hold. A failed job with any other exception, or a job in any
                // other state, is left to the base rules alone.
                return job.State == JobState.Failed && exceptionFinder.FindFirst<SaveOnlyFlagMismatchException>(job.Exception) != null;
            }

            [NotNull]
            private readonly IInnerExceptionFinder exceptionFinder;
        }
    }
}
