using System;

using KE.API.ExternDocflowServiceV2;
using KE.API.ExternDocflowServiceV2.TransportObjects;


using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PfrLetters
{
    ///<summary>
    /// Задача отправки письма в ПФР
    /// абстрактная для прямой отправки в ПФР и отправки подтверждения
    ///</summary>
    ///<remarks>
    /// писем больше не поддерживаем
    ///</remarks>
    abstract class PfrLetterJob : PFRJob
    {
        /// <summary>
        /// конструктор, зачем-то нужный при применении батч-операций в задачах
        /// должен использоваться в наследниках вместо обычного конструктора
        /// с двумя параметрами
        /// </summary>
        /// <param name="jobType">тип работы</param>
        protected PfrLetterJob(JobType jobType)
            : base(jobType)
        {
        }

        /// <summary>
        /// The full constructor binds the job to one document circulation by its id; derived jobs
        /// pass the id of the circulation's document.
        /// </summary>
        protected PfrLetterJob(JobType jobType, IDC dc, Guid documentId, IJobManager jobManager)
            : base(jobType, dc, documentId, jobManager)
        {
        }
    }
}
