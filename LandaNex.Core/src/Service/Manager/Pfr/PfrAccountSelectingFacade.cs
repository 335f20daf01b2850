/*
 * Resolves the PFR organization for a report document circulation from the registration number
 * extracted from it. The reg number goes to the organization getter. The one-argument overload
 * always asks the getter to throw on failure. The two-argument overload may let failures become
 * null and then builds a WrongOrganizationRegNumberException describing the mismatch. Both
 * overloads either return an organization or throw.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Pfr.ByRegNumber;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.Pfr;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Pfr
{
    public class PfrAccountSelectingFacade : IPfrAccountSelectingFacade
    {
        public PfrAccountSelectingFacade(
            [NotNull] IPfrOrganizationSelector organizationSelector,
            [NotNull] IPfrRegNumberExtractor regNumberExtractor,
            [NotNull] IPfrDCInnKppExtractor innKppExtractor,
            [NotNull] IPfrDCOrgNameExtractor dcOrgNameExtractor,
            [NotNull] IPfrOrganizationGetter pfrOrganizationGetter)
        {
            this.organizationSelector = organizationSelector ?? throw new ArgumentNullException(nameof(organizationSelector));
            this.regNumberExtractor = regNumberExtractor ?? throw new ArgumentNullException(nameof(regNumberExtractor));
            this.innKppExtractor = innKppExtractor ?? throw new ArgumentNullException(nameof(innKppExtractor));
            this.dcOrgNameExtractor = dcOrgNameExtractor ?? throw new ArgumentNullException(nameof(dcOrgNameExtractor));
            this.pfrOrganizationGetter = pfrOrganizationGetter ?? throw new ArgumentNullException(nameof(pfrOrganizationGetter));
        }

        public IPFROrganization GetSuitablePfrOrganizationFor(IPFRReportDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            var regNumber = regNumberExtractor.ExtractFrom(dc);

            // With needThrowException true, selector failures propagate from the getter, so the
            // ApplicationException below is reached only if the getter returns null without
            // throwing.
            var organization = pfrOrganizationGetter.TryGetPfrOrganization(regNumber, true);
            if (organization != null)
                return organization;

            throw new ApplicationException("Непредвиденная ошибка при поиске ПФР организации по регистрационному номеру");
        }

        public IPFROrganization GetSuitablePfrOrganizationFor(IPFRReportDC dc, bool useInnKppSearch)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            var regNumber = regNumberExtractor.ExtractFrom(dc);
            var innKpp = innKppExtractor.ExtractFrom(dc);

            // Failures are swallowed into null only when the document holds at most one report and
            // an INN/KPP was found; otherwise they propagate from the getter. Example: with two
            // reports Length is 2 > 1, so a lookup error is thrown as is.
            var needThrowException = NeedThrowException(dc, innKpp);
            var organization = pfrOrganizationGetter.TryGetPfrOrganization(regNumber, needThrowException);
            if (organization != null)
                return organization;
            var criterion = CreateCriterion(regNumber);
            // Reached only when the getter returned null. With useInnKppSearch, the organization
            // found by INN/KPP is attached to the exception. Without it, the exception carries the
            // INN/KPP and the organization name extracted from the document.
            if (useInnKppSearch)
            {
                if (innKpp == null)
                    throw new ApplicationException("Не найден ИНН-КПП");
                var firstPfrOrganization = organizationSelector.GetPfrOrganizationFor(innKpp, regNumber);
                throw new WrongOrganizationRegNumberException(criterion, regNumber, firstPfrOrganization);
            }

            throw new WrongOrganizationRegNumberException(criterion, regNumber, innKpp, dcOrgNameExtractor.ExtractFrom(dc));
        }

        /// <summary>
        /// Returns true when the document has more than one report or innKpp is null; either
        /// condition makes the getter rethrow lookup errors instead of returning null.
        /// </summary>
        private bool NeedThrowException(IPFRReportDC dc, InnKpp innKpp)
        {
            return dc.GetReports()
                       .Length > 1 ||
                   innKpp == null;
        }

        private IAccountSearchCriterion<IPFROrganization> CreateCriterion(string regNumber)
        {
            return new PfrAccountSearchCriterion(new PfrAccountSelectorParams(regNumber), null, null);
        }

        private readonly IPfrOrganizationSelector organizationSelector;
        private readonly IPfrRegNumberExtractor regNumberExtractor;
        private readonly IPfrDCInnKppExtractor innKppExtractor;
        private readonly IPfrDCOrgNameExtractor dcOrgNameExtractor;
        private readonly IPfrOrganizationGetter pfrOrganizationGetter;
    }
}
