/*
 * Searches for organizations whose FSS registration number equals the one in the selector
 * parameters. It uses a single search attempt with ordinal string equality and nothing further to
 * narrow the results.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using System;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fss
{
    internal class FssAccountSearchCriterion : AccountSearchCriterion<IOrganization>
    {
        public FssAccountSearchCriterion([NotNull] IFssAccountSelectorParams fssSelectorParams, Guid? organizationId, IAccount account) 
            : base(fssSelectorParams, organizationId, account)
        {
            this.fssSelectorParams = fssSelectorParams;
            AddSearchAttempt(orgs => new SearchOrgsResult<IOrganization>(orgs.Where(FssRegnumEquals).ToList()));
        }

        private bool FssRegnumEquals(IOrganization organization)
        {
            return organization.FssRegNumber == fssSelectorParams.FssRegNumber;
        }

        public override string GetSearchConditionDescription()
        {
            // The base description is appended after the registration number, as in the other
            // criteria.
            return $"регистрационный номер ФСС: \"{fssSelectorParams.FssRegNumber}\"{base.GetSearchConditionDescription()}";
        }

        private readonly IFssAccountSelectorParams fssSelectorParams;
    }
}
