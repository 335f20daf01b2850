/*
 * A placeholder task for retired letter sending. SendLetterJob still names it as its main task,
 * but it always reports itself not actual, and running it does no work. Its result is null, so
 * callers get nothing back from it.
 */
using System;

using KE.API.ExternDocflowServiceV2;
using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter
{
    [Obsolete("Отправка писем больше не поддерживается")]
    public class SendLetterTask : Task
    {
        /// <summary>
        /// Always false.
        /// </summary>
        public override bool IsActual(IJob job)
        {
            return false;
        }

        /// <summary>
        /// Does nothing and returns null.
        /// </summary>
        protected override object DoExecute(IJob job)
        {
            return null;
        }
    }
}
