/*
 * Base class for jobs that fetch a package for an FNS report document circulation. Init must run
 * before Text, Hint, GetSubjects or GetShortFormNameText give meaningful results. Init loads the
 * document circulation named by the package's DCId and the account's head organization into
 * fields. The text is "Получение документа " followed by the package's user text and the form name
 * in parentheses.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public abstract class RequestFnsPackageJobBase : RequestPackageJobBase
    {
        /// <summary>
        /// Both fields are set only by Init and stay null before it runs.
        /// </summary>
        private IOrganization organization;
        private IFnsReportDC dc;

        protected RequestFnsPackageJobBase(PackageInfo packageInfo, [CanBeNull] PackageMark packageMark, IAccount account)
            : base(packageInfo, packageMark, account)
        {
        }

        public override string Text()
        {
            return "Получение документа " + PackageInfo.GetDocumentUserText() + GetShortFormNameText();
        }

        public override void Init(IDCManager dcManager)
        {
            base.Init(dcManager);
            // If FindDC returns null, dc stays null, and both the form-name suffix and the hint
            // become empty strings.
            dc = (IFnsReportDC)dcManager.FindDC(PackageInfo.DCId);
            organization = GetAccount().GetHeadOrganization();
        }

        public override ISubject[] GetSubjects(IDCManager dcManager)
        {
            // The subject is the account's head organization rather than the document
            // circulation's organization, and it is null if Init has not run.
            return new ISubject[] { organization };
        }

        public override string Hint
        {
            // Unlike FnsReportDCJob, the hint is not cached and is rebuilt on every read.
            get { return FnsReportDCJobHintConstructor.GetHint(dc); }
        }

        protected override IEnumerable<Type> GetUpdateAccountTasksTypes()
        {
            yield return typeof(ReassignOrganizationTask<IFns534ReportManager>);
        }

        protected string GetShortFormNameText()
        {
            if (dc == null)
            {
                return string.Empty;
            }
            return String.Format(" ({0})", dc.GetReport().FormNameFromKnd);
        }
    }
}
