/*
 * Chooses which specialised creator builds the CheckRequestDTO for a dc, based on the interfaces
 * the dc's runtime object implements. CreateFor serves ordinary checks across three circulation
 * kinds. CreateWarrantInfoRequestFor builds the request used to fetch warrant information. Both
 * reject a null dc and throw WrongDCTypeArgumentException for any type they do not route.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Sfr;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Warrant;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators
{
    public class CheckRequestCreator : ICheckRequestCreator
    {
        /// <summary>
        /// All four creators are required. Each is checked and then stored in turn, so the first
        /// null argument throws before the later ones are examined.
        /// </summary>
        public CheckRequestCreator(
            [NotNull] IFnsCheckRequestCreator fnsCheckRequestCreator,
            [NotNull] IFns534SubmissionCheckRequestCreator submissionCheckRequestCreator,
            [NotNull] ISfrReportCheckRequestCreator sfrReportCheckRequestCreator,
            [NotNull] IWarrantCheckRequestCreator warrantCheckRequestCreator)
        {
            if(fnsCheckRequestCreator == null)
                throw new ArgumentNullException("fnsCheckRequestCreator");
            this.fnsCheckRequestCreator = fnsCheckRequestCreator;
            if(submissionCheckRequestCreator == null)
                throw new ArgumentNullException("submissionCheckRequestCreator");
            this.submissionCheckRequestCreator = submissionCheckRequestCreator;
            if(sfrReportCheckRequestCreator == null)
                throw new ArgumentNullException("sfrReportCheckRequestCreator");
            this.sfrReportCheckRequestCreator = sfrReportCheckRequestCreator;
            if(warrantCheckRequestCreator == null)
                throw new ArgumentNullException("warrantCheckRequestCreator");
            this.warrantCheckRequestCreator = warrantCheckRequestCreator;
        }

        public CheckRequestDTO CreateFor(IDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException("dc");

            // The type tests run in this order and the first match wins. A dc that implements
            // several of these interfaces goes to the report creator, then submission, then Sfr
            // report. Reordering the tests would change where such objects are routed.
            if(dc is IFns534ReportDC)
                return fnsCheckRequestCreator.CreateFor((IFns534ReportDC)dc);
            if(dc is IFns534SubmissionDC)
                return submissionCheckRequestCreator.CreateFor((IFns534SubmissionDC)dc);
            if(dc is ISfrReportDC)
                return sfrReportCheckRequestCreator.CreateFor((ISfrReportDC)dc);

            // Reached when none of the three interfaces match. This includes dc objects that
            // CreateWarrantInfoRequestFor would accept, since the two methods test different
            // interfaces.
            throw new WrongDCTypeArgumentException(dc);
        }

        public CheckRequestDTO CreateWarrantInfoRequestFor(IDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException("dc");

            // Only dc objects implementing IFns534DC are accepted here. This test is independent
            // of CreateFor's, so a dc can be valid for one method and rejected by the other.
            if(dc is IFns534DC)
                return warrantCheckRequestCreator.CreateFor((IFns534DC)dc);

            throw new WrongDCTypeArgumentException(dc);
        }

        private readonly IFnsCheckRequestCreator fnsCheckRequestCreator;
        private readonly IFns534SubmissionCheckRequestCreator submissionCheckRequestCreator;
        private readonly ISfrReportCheckRequestCreator sfrReportCheckRequestCreator;
        private readonly IWarrantCheckRequestCreator warrantCheckRequestCreator;
    }
}
