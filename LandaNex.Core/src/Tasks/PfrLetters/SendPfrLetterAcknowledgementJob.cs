/*
 * Describes the obligatory job that sends a PFR acknowledgement of a received letter. The
 * constructor ties the job to the circulation's letter document. SendPfrLetterAcknowledgementTask
 * is its main task and comes ahead of the base task types, and GetSubjects returns the
 * circulation's PFR inspection. IsActual reports false whatever manager or queue is passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using KE.API.ExternDocflowServiceV2;
using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PfrLetters
{
    ///<summary>
    /// Задача отправки подтверждения на получение письма в ПФР
    ///</summary>
    ///<remarks>
    /// писем больше не поддерживаем
    ///</remarks>
    [Obsolete("Отправка писем больше не поддерживается")]
    internal class SendPfrLetterAcknowledgementJob : PfrLetterJob
    {
        /// <summary>
        /// dc.LetterDocument must be non-null, because its Id becomes the job's document id.
        /// jtObligatory means DefaultJobContinuationCapability refuses to cancel this job.
        /// </summary>
        public SendPfrLetterAcknowledgementJob(PfrLetterDC dc, IJobManager jobManager)
            : base(JobType.jtObligatory, dc, dc.LetterDocument.Id, jobManager)
        {
        }

        /// <summary>
        /// This parameterless constructor is for NHibernate materialisation and sets only the job
        /// type.
        /// </summary>
        [OnlyForNHibernate]
        private SendPfrLetterAcknowledgementJob()
            : base(JobType.jtObligatory)
        {
        }

        public override string Text()
        {
            return "Отправка подтверждения на получение письма";
        }

        public override bool IsMainTask(ITask task)
        {
            return task is SendPfrLetterAcknowledgementTask;
        }

        public override ISubject[] GetSubjects(IDCManager dcManager)
        {
            var dc = GetDC<PfrLetterDC>(dcManager);
            var pfrInspection = dc.PfrInspection;
            // The lambda defers the lookup: the PFR representative's signature certificate on the
            // letter document is searched only if the inspection invokes it.
            pfrInspection.SetAlternativeCertificate(() => dc.LetterDocument.FindSignatureCertificate(PFRFormat4Constants.SignatureTypes.PFRRepresentative));
            return new ISubject[] {pfrInspection};
        }

        public override bool IsActual(IDCManager dcManager, IJobQueueEditor jobQueueEditor)
        {
            return false;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // The acknowledgement task is placed before whatever task types the base class lists.
            return new[] {typeof(SendPfrLetterAcknowledgementTask)}.Concat(base.GetTaskTypesInternal());
        }
    }
}
