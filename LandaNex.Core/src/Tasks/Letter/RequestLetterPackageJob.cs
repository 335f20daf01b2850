/*
 * Specializes the base package request job for letter packages: a package whose transaction name
 * is "letter" counts as the initial transaction, and RequestLetterPackageTask is both the main
 * task and the first task type it offers.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using JetBrains.Annotations;

    using TelnoVik.GARLENOR.LandaNex.Core.Data;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
    using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

    public class RequestLetterPackageJob : RequestPackageJobBase
    {
        public RequestLetterPackageJob(PackageInfo packageInfo, [CanBeNull] PackageMark packageMark, IAccount account)
            : base(packageInfo, packageMark, account)
        {
        }

        public override bool IsInitialTransaction()
        {
            // The comparison is ordinal and case-sensitive, so "Letter" does not match.
            return PackageInfo.TransactionName == "letter";
        }

        public override bool IsMainTask(ITask task)
        {
            return task is RequestLetterPackageTask;
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // The letter task type comes first, followed by the base class's task types.
            return new[] { typeof(RequestLetterPackageTask) }.Concat(base.GetTaskTypesInternal());
        }
    }
}
