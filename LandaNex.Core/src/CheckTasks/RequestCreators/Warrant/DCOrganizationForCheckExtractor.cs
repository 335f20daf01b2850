/*
 * Finds the organization to send with a check request for an FNS 534 family circulation. For ION
 * circulations it first looks for the payer: the INN and KPP from the request document select a
 * suitable account starting from the current one, and that account's organization is used.
 * Otherwise, or when no account matches, the circulation's own organization is used, and if it is
 * absent the method throws.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Warrant
{
    public class DCOrganizationForCheckExtractor : IDCOrganizationForCheckExtractor
    {
        private readonly IFnsIonManager fnsIonManager;

        public DCOrganizationForCheckExtractor([NotNull] IFnsIonManager fnsIonManager)
        {
            this.fnsIonManager = fnsIonManager ?? throw new ArgumentNullException(nameof(fnsIonManager));
        }

        public IOrganization ExtractFrom(IFns534DC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            if (dc is IFnsIonDC fnsIonDc)
            {
                var organization = FindPayerOrganization(dc.GetAccount(), fnsIonDc.GetRequest());
                if (organization != null)
                    return organization;
            }

            if (dc.Organization == null)
                throw new ArgumentException("Документообороту не назначена организация");

            return dc.Organization;
        }

        [CanBeNull]
        private IOrganization FindPayerOrganization(IAccount account, IFnsIonRequestDocument request)
        {
            // FindSuitableAccount may return null. The null-conditional then yields null, and
            // ExtractFrom falls back to the circulation's organization.
            var innKppParams = request.GetInnKpp();
            return fnsIonManager.FindSuitableAccount(new FnsAccountSelectorParams(innKppParams), account)?.Organization;
        }
    }
}
