/*
 * A task with no work: IsActual reports false for every job, and DoExecute returns null without
 * reading the job. SendPfrLetterAcknowledgementJob names it as its main task.
 */
using System;

using KE.API.ExternDocflowServiceV2;
using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PfrLetters
{
    ///<summary>
    /// Отправить подтверждение на получение письма в ПФР
    ///</summary>
    ///<remarks>
    /// писем больше не поддерживаем
    ///</remarks>
    [Obsolete("Отправка писем больше не поддерживается")]
    internal class SendPfrLetterAcknowledgementTask : Task
    {
        public override bool IsActual(IJob job)
        {
            return false;
        }

        protected override object DoExecute(IJob job)
        {
            return null;
        }
    }
}
