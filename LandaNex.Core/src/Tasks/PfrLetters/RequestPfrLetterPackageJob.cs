/*
 * Configures a package request job for letters by naming which transaction is initial, which task
 * is main, and which task types the job runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PfrLetters
{
    internal class RequestPfrLetterPackageJob : RequestPackageJobBase
    {
        public RequestPfrLetterPackageJob(PackageInfo packageInfo, PackageMark packageMark, IAccount account)
            : base(packageInfo, packageMark, account)
        {
        }

        public override bool IsInitialTransaction()
        {
            // Ordinal, case-sensitive match, so a transaction named "Letter" is not initial.
            return PackageInfo.TransactionName == "letter";
        }

        public override bool IsMainTask(ITask task)
        {
            // A type test, so subclasses of RequestPfrLetterPackageTask also count as main.
            return task is RequestPfrLetterPackageTask;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // The letter task type comes first, ahead of the base job's types.
            return new[]
            {
                typeof(RequestPfrLetterPackageTask)
            }.Concat(base.GetTaskTypesInternal());
        }
    }
}
