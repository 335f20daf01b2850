/*
 * Sends user statistics as metric events that share one event id. Accounts are loaded once. Each
 * account gets an Account event that merges its own variables with per-type certificate counts
 * from the counts provider. Its own variables are index, key, server, disabled flag, organization
 * count, latest package times per channel and certificate type. That event is also bound to the
 * account and its head organization. A final Summary event carries the environment and Windows
 * identity user names, the machine id and the account totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics.User;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificates.Detectors;
using TelnoVik.GARLENOR.LandaNex.Tools.UserNameProviders;

using Reporting.Api.Models.Info.Event;
namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics
{
    public class UserStatisticsMetricsSender : IUserStatisticsMetricsSender
    {
        public UserStatisticsMetricsSender(
            [NotNull] IAccountUtility accountUtility,
            [NotNull] ICertificateTypeDetector certificateTypeDetector,
            [NotNull] ICertificateTypeCountVariablesProvider certificateTypeCountVariablesProvider,
            [NotNull] IDictionaryTools dictionaryTools,
            [NotNull] IUserNameProvider userNameProvider,
            [NotNull] IMachineIdGetter machineIdGetter,
            [NotNull] IMetricsSender metricsSender
        )
        {
            this.accountUtility = accountUtility ?? throw new ArgumentNullException(nameof(accountUtility));
            this.certificateTypeDetector = certificateTypeDetector ?? throw new ArgumentNullException(nameof(certificateTypeDetector));
            this.certificateTypeCountVariablesProvider = certificateTypeCountVariablesProvider ?? throw new ArgumentNullException(nameof(certificateTypeCountVariablesProvider));
            this.dictionaryTools = dictionaryTools ?? throw new ArgumentNullException(nameof(dictionaryTools));
            this.userNameProvider = userNameProvider ?? throw new ArgumentNullException(nameof(userNameProvider));
            this.machineIdGetter = machineIdGetter ?? throw new ArgumentNullException(nameof(machineIdGetter));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
        }

        public void Submit(Guid eventId)
        {
            // The same array feeds both the per-account loop and the summary, so the totals
            // describe exactly the accounts whose events were just sent.
            var accounts = accountUtility.GetAccounts();
            for (var i = 0; i < accounts.Length; ++i) SubmitAccount(eventId, i, accounts[i]);
            SubmitSummary(eventId, accounts);
        }

        private void SubmitAccount(Guid eventId, int index, Core.Data.IAccount account)
        {
            // Only the account's own certificate decides CertificateType here. Organization
            // certificates appear only in the merged count variables.
            var certificateType = certificateTypeDetector.Detect(new Certificate(account.Certificate));

            // AccountInDBIndex is one-based, so the first account in the array reports 1. Disabled
            // is sent as 1 or 0 rather than a boolean, and CertificateType is sent as the enum's
            // text. OrganizationsCount counts FNS organizations only. Because the array is turned
            // into a dictionary, adding a repeated Name would make ToDictionary throw.
            var accountVariables = new[]
            {
                new {Name = "EventId", Value = (VariableValue)eventId},
                new {Name = "AccountInDBIndex", Value = (VariableValue)(index + 1)},
                new {Name = "AccountInDBValue", Value = (VariableValue)$"{account.GetAccountKey()}"},
                new {Name = "ServerName", Value = (VariableValue)account.ServerName},
                new {Name = "Disabled", Value = (VariableValue)(account.Disabled ? 1 : 0)},
                new {Name = "OrganizationsCount", Value = (VariableValue)account.FnsOrganizations.Count},
                new {Name = "LatestFnsGprPackageDateTime", Value = (VariableValue)account.LatestFnsGprPackageDateTime},
                new {Name = "LatestPackageDateTime", Value = (VariableValue)account.LatestPackageDateTime},
                new {Name = "LatestFnsPackageDateTime", Value = (VariableValue)account.LatestFnsPackageDateTime},
                new {Name = "LatestPfrPackageDateTime", Value = (VariableValue)account.LatestPfrPackageDateTime},
                new {Name = "LatestStatPackageDateTime", Value = (VariableValue)account.LatestStatPackageDateTime},
                new {Name = "LatestLetterPackageDateTime", Value = (VariableValue)account.LatestLetterPackageDateTime},
                new {Name = "LatestIon534PackageDateTime", Value = (VariableValue)account.LatestIon534PackageDateTime},
                new {Name = "LatestFssPackageDateTime", Value = (VariableValue)account.LatestFssPackageDateTime},
                new {Name = "LatestSfrReportPackageDateTime", Value = (VariableValue)account.LatestSfrReportPackageDateTime},
                new {Name = "LatestFns534SubmissionPackageDateTime", Value = (VariableValue)account.LatestFns534SubmissionPackageDateTime},
                new {Name = "CertificateType", Value = (VariableValue)$"{certificateType}"},
            }.ToDictionary(x => x.Name, x => x.Value);

            // These keys all end in CertificatesCount and so do not collide with the account
            // variable names above. How Merge would handle a clash is up to the dictionary tools.
            var certificateTypeCountVariables = certificateTypeCountVariablesProvider.GetFor(account);

            // Unlike the summary, the account event is also bound to the account through
            // ForAccountWithHeadOrg before it is sent.
            metricsSender
                .Event
                .WithTopicKey(MetricsConstant.Topic.Statistics)
                .WithEventPath(MetricsConstant.Event.Category.UserStatistics, MetricsConstant.Event.Action.None, MetricsConstant.Event.Label.Account)
                .WithVariables(dictionaryTools.Merge(accountVariables, certificateTypeCountVariables))
                .ForAccountWithHeadOrg(account)
                .Send();
        }

        /// <summary>
        /// Missing user names are sent as Unknown rather than null. The enabled and disabled counts
        /// always add up to AccountsInDBCount. OrganizationsCount sums FNS organizations only:
        /// accounts with 2 and 3 FNS organizations give 5, whatever their PFR organizations. With
        /// no accounts, every count is 0 and the summary is still sent.
        /// </summary>
        private void SubmitSummary(Guid eventId, Core.Data.IAccount[] accounts)
        {
            metricsSender
                .Event
                .WithTopicKey(MetricsConstant.Topic.Statistics)
                .WithEventPath(MetricsConstant.Event.Category.UserStatistics, MetricsConstant.Event.Action.None, MetricsConstant.Event.Label.Summary)
                .WithVariables(new Dictionary<string, VariableValue>
                    {
                        {"EventId", (VariableValue) eventId},
                        {"EnvironmentUserName", (VariableValue) (userNameProvider.EnvironmentUserName ?? "Unknown")},
                        {"WindowsIdentityUserName", (VariableValue) (userNameProvider.WindowsIdentityUserName ?? "Unknown")},
                        {"MachineId", (VariableValue) machineIdGetter.GetMachineId()},
                        {"AccountsInDBCount", (VariableValue) accounts.Length},
                        {"EnabledAccountsInDBCount", (VariableValue) accounts.Count(x => !x.Disabled)},
                        {"DisabledAccountsInDBCount", (VariableValue) accounts.Count(x => x.Disabled)},
                        {"OrganizationsCount", (VariableValue) accounts.Sum(x => x.FnsOrganizations.Count)}
                    }
                )
                .Send();
        }

        private readonly IAccountUtility accountUtility;
        private readonly ICertificateTypeDetector certificateTypeDetector;
        private readonly ICertificateTypeCountVariablesProvider certificateTypeCountVariablesProvider;
        private readonly IDictionaryTools dictionaryTools;
        private readonly IUserNameProvider userNameProvider;
        private readonly IMachineIdGetter machineIdGetter;
        private readonly IMetricsSender metricsSender;
    }
}
