/*
 * A standard job that requests a printed form for one document of a DC, tied to
 * RequestPrintedFormTask and FSPrinterServiceException through its base class. Its text includes
 * the form name when one is known. It counts as equal to another job only when the base comparison
 * holds and both jobs target the same document. Its account-update tasks include the
 * disabled-account check.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class RequestPrintedFormJob : RequestPrintedFormJobBase<RequestPrintedFormTask, FSPrinterServiceException>
    {
        private const string defaultText = "Запрос печатной формы";

        public RequestPrintedFormJob([NotNull] IDC dc, Guid documentId, string printedFormName, [CanBeNull] IJobManager jobManager = null)
            : base(JobType.jtStandard, dc, documentId, jobManager)
        {
            PrintedFormName = printedFormName;
        }

        /// <summary>
        /// Used when NHibernate loads the job; PrintedFormName then starts null, so Text falls back
        /// to the default text.
        /// </summary>
        [OnlyForNHibernate]
        protected RequestPrintedFormJob() : base(JobType.jtStandard)
        {
        }

        public override string Text()
        {
            // Both a DC and a non-empty name are needed; a name such as "Form A" is appended in
            // parentheses after the default wording.
            if (DC != null && !string.IsNullOrEmpty(PrintedFormName))
                return "Запрос печатной формы (" + PrintedFormName + ")";
            return defaultText;
        }

        public override bool EqualsJob(IJob job)
        {
            if (!base.EqualsJob(job))
                return false;
            var requestPrintedFormJob = job as RequestPrintedFormJob;
            // A job of another type fails the cast and is unequal even if the base comparison
            // matched.
            return requestPrintedFormJob != null && requestPrintedFormJob.DocumentId == DocumentId;
        }

        protected override IEnumerable<Type> GetUpdateAccountTasksTypes()
        {
            yield return typeof(CheckRequestPrintedFormAccountDisabledTask);
        }

        private string PrintedFormName { get; set; }
    }
}
