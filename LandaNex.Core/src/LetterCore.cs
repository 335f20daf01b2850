/*
 * Docflow core for DCType.Letter that builds no jobs. Creation, sending, printed forms and every
 * log retrieval throw NotImplementedException, while check and check-result requests fall to the
 * base defaults, which throw DCActionNotSupportedException.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    [InstanceIsThreadSafe]
    public class LetterCore : DCCore
    {
        /// <summary>
        /// Only the queue editor is needed, and the base constructor still rejects a null one.
        /// </summary>
        public LetterCore([NotNull] IJobQueueEditor jobQueueEditor) : base(jobQueueEditor, DCType.Letter)
        {
        }

        public DC CreateDC(LetterData letterData)
        {
            throw new NotImplementedException("Создание писем не поддерживается");
        }

        protected override Job GetSendJob(IDC dc, bool ignoreCheckErrors)
        {
            throw new NotImplementedException("Отправка писем не поддерживается");
        }

        protected override IEnumerable<Job> GetRequestPrintedFormJobs(IDC dc)
        {
            // The base CreateRequestPrintedFormJobs calls this method before applying its deferred
            // filter, so this exception surfaces at that call rather than during enumeration.
            throw new System.NotImplementedException();
        }

        protected override Job CreateRetrieveLogJob(IAccount account)
        {
            throw new NotImplementedException("Получение писем не поддерживается");
        }

        protected override Job CreateRetrieveAllLogJob(IAccount account)
        {
            throw new NotImplementedException("Получение писем не поддерживается");
        }

        protected override IJob CreateRequestLogJob(IAccount account)
        {
            throw new NotImplementedException("Получение писем не поддерживается");
        }

        protected override IJob CreateRequestLogJobForPeriod(IAccount account, DateTime from, DateTime to)
        {
            throw new NotImplementedException("Получение писем не поддерживается");
        }
    }
}
