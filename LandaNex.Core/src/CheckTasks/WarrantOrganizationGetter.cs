/*
 * Resolves the organization for an Fns534-family docflow, choosing the source by the docflow's
 * runtime type. Report and submission docflows carry the organization directly. For an Ion
 * docflow, the request's InnKpp selects a suitable account through the Ion manager, starting from
 * the docflow's own account, and that account's organization is returned. It is null when no
 * account is found. Any other docflow type throws WrongDCTypeArgumentException.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks
{
    public class WarrantOrganizationGetter : IWarrantOrganizationGetter
    {
        public WarrantOrganizationGetter([NotNull] IFnsIonManager fnsIonManager)
        {
            this.fnsIonManager = fnsIonManager ?? throw new ArgumentNullException(nameof(fnsIonManager));
        }

        public IOrganization GetOrDefaultFor(IFns534DC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            // Cases are tried top to bottom, so a docflow implementing several of these interfaces
            // is handled by the first one it matches.
            switch (dc)
            {
            case IFns534ReportDC fns534ReportDC:
                return fns534ReportDC.Organization;
            case IFnsIonDC fnsIonDC:
                var request = fnsIonDC.GetRequest();
                // The null-conditional yields null when no account matches, which makes the method
                // return the default.
                return fnsIonManager.FindSuitableAccount(new FnsAccountSelectorParams(request.GetInnKpp()), fnsIonDC.GetAccount())?.Organization;
            case IFns534SubmissionDC fns534SubmissionDC:
                return fns534SubmissionDC.Organization;
            default:
                throw new WrongDCTypeArgumentException(dc);
            }
        }

        private readonly IFnsIonManager fnsIonManager;
    }
}
