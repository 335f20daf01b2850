/*
 * Shared base for letter log jobs. It fixes DCType.Letter, leaves To null and lists
 * RetrievePfrLetterLogTask before RetrieveLetterLogTask, with RetrieveLetterLogTask recognised as
 * the main task. The start of the interval is not set here.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.PfrLetters;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter
{
    public abstract class RetrieveLetterLogJobBase : LogJobBase
    {
        protected RetrieveLetterLogJobBase(IAccount account)
            : base(account, DCType.Letter)
        {
        }

        public override bool IsMainTask(ITask task)
        {
            return task is RetrieveLetterLogTask;
        }

        public override DateTime? To => null;

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            yield return typeof(RetrievePfrLetterLogTask);
            yield return typeof(RetrieveLetterLogTask);
        }
    }
}
