/*
 * Builds the search criterion for reports keyed by an INN/KPP pair, used by the account selector
 * to find the organization a report belongs to. Search attempts are registered with the base
 * criterion in the constructor. The first attempt always matches the exact INN and KPP. Depending
 * on the report's `Knd` and core settings, fallback attempts are added that match by the
 * two-character code at positions 5–6 of the KPP. When the fallback matches several organizations,
 * it narrows them using a designated main code, shared leading KPP characters, or the account's
 * head organization, and returns an empty result if none of these leaves a single organization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns
{
    internal class FnsAccountSearchCriterion : AccountSearchCriterion<IOrganization>
    {
        private enum ReportType
        {
            /// <summary>
            /// Picks which tie-breaking rules `FindOrgsForReasonCodes` applies when several
            /// organizations match.
            /// </summary>
            NDFL2or6,
            Envd
        }

        [NotNull]
        private readonly IFnsAccountSelectorParams fnsSelectorParams;

        [NotNull]
        private readonly IKELiteCoreSettings coreSettings;

        public FnsAccountSearchCriterion([NotNull] IFnsAccountSelectorParams fnsSelectorParams,
                                         Guid? organizationId = null,
                                         IAccount account = null,
                                         [CanBeNull] IKELiteCoreSettings coreSettings = null)
            : base(fnsSelectorParams, organizationId, account)
        {
            this.fnsSelectorParams = fnsSelectorParams;
            // With no settings passed in, the process-wide settings instance is used.
            this.coreSettings = coreSettings ?? LandaNexCoreSettingsProvider.Instance.Settings;
            AddSearchAttempt(FindOrgsWithEqualInnKpp);

            // This is null when the report's KPP is missing or shorter than six characters. In
            // that case `Contains` in `AddSearchAttemptForReasonCode` is false and no fallback
            // attempt is added.
            var reasonOfRegistrationCode = FindReasonOfRegistrationCode(fnsSelectorParams.InnKpp.Kpp);

            // The `NDFL` fallback is skipped entirely when `SendOnlyFromRegisteredOrgs` is set,
            // leaving only the exact INN/KPP match.
            if(!this.coreSettings.SendOnlyFromRegisteredOrgs && IsNDFL(fnsSelectorParams))
                AddSearchAttemptForNdfl(reasonOfRegistrationCode);

            if(IsENVD(fnsSelectorParams))
                AddSearchAttemptForEnvd(reasonOfRegistrationCode);
        }

        private static bool IsNDFL(IFnsAccountSelectorParams fnsSelectorParams)
        {
            return fnsSelectorParams.Knd.EqualsOneOf(new[] { "1151078", "1151099", "1151100" }, StringComparison.CurrentCultureIgnoreCase);
        }

        private void AddSearchAttemptForNdfl(string reasonOfRegistrationCode)
        {
            // A report code of "31", "32" or "45" lets the report fall back to an organization
            // with the same INN whose code is one of the five listed.
            AddSearchAttemptForReasonCode(reasonOfRegistrationCode, ReportType.NDFL2or6, new[] { "31", "32", "45" }, new[] { "01", "02", "03", "43", "50" });
        }

        private static bool IsENVD(IFnsAccountSelectorParams fnsSelectorParams)
        {
            return string.Equals(fnsSelectorParams.Knd, "1152016", StringComparison.CurrentCultureIgnoreCase);
        }

        private void AddSearchAttemptForEnvd(string reasonOfRegistrationCode)
        {
            // The two `ENVD` attempts are registered in this order. Each is added only if the
            // report's code is in its own list, and each names a main code used to break ties.
            AddSearchAttemptForReasonCode(reasonOfRegistrationCode, ReportType.Envd, new[] { "35" }, new[] { "01", "02", "03", "31", "32", "43", "45", "50" }, "01");
            AddSearchAttemptForReasonCode(reasonOfRegistrationCode, ReportType.Envd, new[] { "77" }, new[] { "51", "52", "53" }, "51");
        }

        private void AddSearchAttemptForReasonCode(string reasonOfRegistrationCode, ReportType reportType, string[] reportCodes, string[] orgCodes, string mainOrgCode = null)
        {
            if(reportCodes.Contains(reasonOfRegistrationCode))
                AddSearchAttempt(collection => FindOrgsForReasonCodes(reportType, collection, orgCodes, mainOrgCode));
        }

        public override string GetSearchConditionDescription()
        {
            var kpp = fnsSelectorParams.InnKpp.Kpp;
            var kppDescription = !string.IsNullOrEmpty(kpp) ? $", КПП \"{kpp}\"" : string.Empty;
            return $"ИНН \"{fnsSelectorParams.InnKpp.Inn}\"{kppDescription}{base.GetSearchConditionDescription()}";
        }

        private string FindReasonOfRegistrationCode(string kpp)
        {
            // For example, "123432001" gives "32", the characters at indexes 4 and 5.
            if(string.IsNullOrEmpty(kpp) || kpp.Length < 6)
                return null;
            return kpp.Substring(4, 2);
        }

        private bool MatchReasonCodes([NotNull] IOrganization organization, [NotNull] params string[] orgRegReasonCodes)
        {
            // The INN is compared ignoring case under the current culture, unlike the `==`
            // comparison in `InnKppEquals`. An organization whose KPP is too short yields null,
            // which is never in the code list.
            return organization.Inn.Equals(fnsSelectorParams.InnKpp.Inn, StringComparison.CurrentCultureIgnoreCase)
                   && orgRegReasonCodes.Contains(FindReasonOfRegistrationCode(organization.Kpp));
        }

        private SearchOrgsResult<IOrganization> FindOrgsForReasonCodes(ReportType reportType, ICollection<IOrganization> orgs, string[] orgRegReasonCodes, string mainOrgRegReasonCode = null)
        {
            var organizations = orgs.Where(o => MatchReasonCodes(o, orgRegReasonCodes)).ToList();
            if(organizations.Count == 1)
                return new SearchOrgsResult<IOrganization>(organizations);

            if(organizations.Count > 1)
            {
                // Among several matches for `ENVD`, only the organizations carrying the main code
                // are kept, and only a single such organization is accepted.
                if(reportType == ReportType.Envd && !string.IsNullOrEmpty(mainOrgRegReasonCode))
                {
                    var mainOrganizations = organizations.Where(o => MatchReasonCodes(o, mainOrgRegReasonCode)).ToList();
                    if(mainOrganizations.Count == 1)
                        return new SearchOrgsResult<IOrganization>(mainOrganizations);
                }

                if(reportType == ReportType.NDFL2or6)
                {
                    // ищем среди организаций с подходящим кодом причины постановки на учет такую,
                    // у которой kpp имеет содержательную часть, совпадающую с соответствующей частью kpp из фнс-отчета
                    var firstFourDigitsSameOrg = FindOrgsWithSameStartingSymbolsInKpp(organizations, fnsSelectorParams.InnKpp.Kpp.Substring(0, 4));
                    if(firstFourDigitsSameOrg != null)
                        return new SearchOrgsResult<IOrganization>(new[] { firstFourDigitsSameOrg });

                    var firstTwoDigitsSameOrg = FindOrgsWithSameStartingSymbolsInKpp(organizations, fnsSelectorParams.InnKpp.Kpp.Substring(0, 2));
                    if(firstTwoDigitsSameOrg != null)
                        return new SearchOrgsResult<IOrganization>(new[] { firstTwoDigitsSameOrg });
                }

                // This is the last tie-breaker for both report types: the organization that is its
                // own account's head organization, accepted only if exactly one qualifies.
                var mainOrgs = organizations.Where(o => o.Account != null && o.Account.HeadOrgId == o.Id).ToList();
                if(mainOrgs.Count == 1)
                    return new SearchOrgsResult<IOrganization>(mainOrgs);
            }
            return SearchOrgsResult<IOrganization>.Empty;
        }

        [CanBeNull]
        private IOrganization FindOrgsWithSameStartingSymbolsInKpp(List<IOrganization> organizations, string soughtSubstring)
        {
            var sameOrganizations = organizations.FindAll(x => x.Kpp.StartsWith(soughtSubstring));
            if(sameOrganizations.Count > 0)
                return sameOrganizations[0];
            return null;
        }

        private SearchOrgsResult<IOrganization> FindOrgsWithEqualInnKpp(ICollection<IOrganization> orgs)
        {
            return new SearchOrgsResult<IOrganization>(orgs.Where(InnKppEquals).ToList());
        }

        private bool InnKppEquals(IOrganization organization)
        {
            // A null KPP and an empty KPP are treated as equal on either side.
            return organization.Inn == fnsSelectorParams.InnKpp.Inn && (organization.Kpp ?? "") == (fnsSelectorParams.InnKpp.Kpp ?? "");
        }
    }
}
