/*
 * Builds and sends organization metrics events through the fluent event builder of IMetricsSender.
 * Each public method picks a topic, a category/action/label/view path and a variable dictionary,
 * then calls Send. Click and window events go to the User or UI topic and carry EventId, plus
 * BatchID when a batch is given. The add and change events go to the System topic with the
 * organization's details. The change event also adds certificate thumbprints, PFR registration
 * numbers and a warrant flag read through the database query executor. Only events that have an
 * organization or account are attributed with ForAccountWithHeadOrg.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Common;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Organizations
{
    /// <summary>
    /// Stateless apart from its three injected dependencies, so calls can be made in any order.
    /// </summary>
    public class OrganizationMetricsSender : IOrganizationMetricsSender
    {
        public OrganizationMetricsSender([NotNull] IMetricsSender metricsSender, [NotNull] IDictionaryTools dictionaryTools, [NotNull] IDBQueryExecutor dbQueryExecutor)
        {
            // Each dependency is checked here, so the send methods never test them for null.
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
            this.dictionaryTools = dictionaryTools ?? throw new ArgumentNullException(nameof(dictionaryTools));
            this.dbQueryExecutor = dbQueryExecutor ?? throw new ArgumentNullException(nameof(dbQueryExecutor));
        }

        /// <summary>
        /// This and the person-certificate variant share one helper and differ only in the event
        /// label.
        /// </summary>
        public void SubmitClickLinkEditWarrantForOrgCertificate(Guid eventId, Guid organizationId, IAccount account)
        {
            SubmitClickLinkEditWarrantEvent(eventId, organizationId, account, MetricsConstant.Event.Label.OrgCertificate);
        }

        public void SubmitClickLinkEditWarrantForPersonCertificate(Guid eventId, Guid organizationId, IAccount account)
        {
            SubmitClickLinkEditWarrantEvent(eventId, organizationId, account, MetricsConstant.Event.Label.PersonCertificate);
        }

        /// <summary>
        /// Passing the batch id makes CreateMetricsVariablesFor add a BatchID variable next to
        /// EventId.
        /// </summary>
        public void SubmitClickAddOrgByDocumentEvent(Guid batchId, Guid eventId)
        {
            SubmitAddOrganizationClickEvent(MetricsConstant.Event.View.AddDocumentWindow, batchId, eventId);
        }

        public void SubmitClickAddNewOrgEvent(Guid eventId)
        {
            // With no batch, the event carries only EventId; like the add-by-document click, it is
            // not attributed to any account.
            SubmitAddOrganizationClickEvent(MetricsConstant.Event.View.UsersAndOrganizationWindow, null, eventId);
        }

        public void SubmitClickChangeOrgByDocumentEvent(IOrganization organization, Guid batchId, Guid eventId)
        {
            if (organization == null)
                throw new ArgumentNullException(nameof(organization));

            // The label is null here, so the path has only category, action and view, while
            // BatchID is still sent.
            SubmitClickChangeOrgEvent(organization, MetricsConstant.Event.View.AddDocumentWindow, null, batchId, eventId);
        }

        public void SubmitClickChangeOrgByUsersAndOrganizationWindowEvent(IOrganization organization, Guid eventId)
        {
            if (organization == null)
                throw new ArgumentNullException(nameof(organization));

            SubmitClickChangeOrgEvent(organization, MetricsConstant.Event.View.UsersAndOrganizationWindow, null, null, eventId);
        }

        public void SubmitDoubleClickOnOrgByUsersAndOrganizationWindowEvent(IOrganization organization, Guid eventId)
        {
            if (organization == null)
                throw new ArgumentNullException(nameof(organization));

            // A double click is reported as the same ClickChange action as a change click; only
            // the ListOrganization label tells them apart.
            SubmitClickChangeOrgEvent(organization, MetricsConstant.Event.View.UsersAndOrganizationWindow, MetricsConstant.Event.Label.ListOrganization, null, eventId);
        }

        public void SubmitShownAddOrgWindow(Guid eventId)
        {
            // Uses the UI topic rather than User, and sends no account attribution.
            metricsSender
                .Event
                .WithTopicKey(MetricsConstant.Topic.UI)
                .WithEventPath(MetricsConstant.Event.Category.Organization, MetricsConstant.Event.Action.ShowAddWindow)
                .WithVariables(
                               CreateMetricsVariablesFor(null, eventId)
                              )
                .Send();
        }

        public void SubmitClickButtonAddEvent(Guid eventId)
        {
            SubmitAddOrganizationWindowEvent(MetricsConstant.Event.Action.ClickButtonAdd, null, eventId);
        }

        public void SubmitClickButtonCloseEvent(Guid eventId)
        {
            // Closing the add window is reported as the ClickButtonDoNotAdd action.
            SubmitAddOrganizationWindowEvent(MetricsConstant.Event.Action.ClickButtonDoNotAdd, null, eventId);
        }

        public void SubmitOrganizationAddedEvent(IOrganization organization, Guid eventId)
        {
            if (organization == null)
                throw new ArgumentNullException(nameof(organization));

            // The add event carries only the common fields (EventId, name, id, INN, KPP), so it
            // never queries the database.
            metricsSender
                .Event
                .WithTopicKey(MetricsConstant.Topic.System)
                .WithEventPath(MetricsConstant.Event.Category.Organization, MetricsConstant.Event.Action.Add)
                .WithVariables(CreateCommonOrganizationVariablesFor(organization, eventId))
                .ForAccountWithHeadOrg(organization.Account)
                .Send();
        }

        public void SubmitOrganizationChangedEvent(IOrganization organization, Guid eventId)
        {
            if (organization == null)
                throw new ArgumentNullException(nameof(organization));

            // The change event sends the full variable set, which includes the warrant lookup, so
            // each call runs a database query.
            metricsSender
                .Event
                .WithTopicKey(MetricsConstant.Topic.System)
                .WithEventPath(MetricsConstant.Event.Category.Organization, MetricsConstant.Event.Action.Change)
                .WithVariables(CreateAllOrganizationVariables(organization, eventId))
                .ForAccountWithHeadOrg(organization.Account)
                .Send();
        }

        /// <summary>
        /// Unlike the other click helpers, this one builds EventId and OrgId itself and takes the
        /// account directly, because only an organization id is available.
        /// </summary>
        private void SubmitClickLinkEditWarrantEvent(Guid eventId, Guid organizationId, IAccount account, MetricsConstant.Event.Label label)
        {
            var variables = new Dictionary<string, Reporting.Api.Models.Info.Event.VariableValue>
                            {
                                    {"EventId", eventId},
                                    {"OrgId", organizationId},
                            };

            metricsSender
                .Event
                .WithTopicKey(MetricsConstant.Topic.User)
                .WithEventPath(
                               MetricsConstant.Event.Category.Organization, MetricsConstant.Event.Action.ClickLinkEditWarrant,
                               label,
                               MetricsConstant.Event.View.EditOrganizationWindow)
                .WithVariables(variables)
                .ForAccountWithHeadOrg(account)
                .Send();
        }

        /// <summary>
        /// A null label leaves the label out of the event path, and a null batchId leaves out
        /// BatchID; the account comes from the organization.
        /// </summary>
        private void SubmitClickChangeOrgEvent(IOrganization organization, MetricsConstant.Event.View view, MetricsConstant.Event.Label? label, Guid? batchId, Guid eventId)
        {
            metricsSender
                .Event
                .WithTopicKey(MetricsConstant.Topic.User)
                .WithEventPath(MetricsConstant.Event.Category.Organization, MetricsConstant.Event.Action.ClickChange, label, view)
                .WithVariables(
                               CreateMetricsVariablesFor(batchId, eventId)
                              )
                .ForAccountWithHeadOrg(organization.Account)
                .Send();
        }

        /// <summary>
        /// The common and additional dictionaries use disjoint keys, so the merge only combines
        /// them and never has to choose between duplicate keys.
        /// </summary>
        private IDictionary<string, Reporting.Api.Models.Info.Event.VariableValue> CreateAllOrganizationVariables(IOrganization organization, Guid eventId)
        {
            var commonOrganizationVariables = CreateCommonOrganizationVariablesFor(organization, eventId);
            var additionalOrganizationVariables = CreateAdditionalOrganizationVariablesFor(organization);
            return dictionaryTools.Merge(commonOrganizationVariables, additionalOrganizationVariables);
        }

        private IDictionary<string, Reporting.Api.Models.Info.Event.VariableValue> CreateCommonOrganizationVariablesFor(IOrganization organization, Guid eventId)
        {
            return new Dictionary<string, Reporting.Api.Models.Info.Event.VariableValue>
                   {
                           {"EventId", eventId},
                           {"OrgName", organization.Title},
                           {"OrgId", organization.OrganizationId},
                           {"INN", organization.Inn},
                           {"KPP", organization.Kpp}
                   };
        }

        /// <summary>
        /// FindSuitablePfrOrganization may give null; every PFR value is then null through the
        /// null-conditional operators and GetPfrRegNumberOrDefaultFor. Missing certificates
        /// likewise yield null thumbprints instead of throwing.
        /// </summary>
        private IDictionary<string, Reporting.Api.Models.Info.Event.VariableValue> CreateAdditionalOrganizationVariablesFor(IOrganization organization)
        {
            var pfrOrganization = organization.FindSuitablePfrOrganization();
            return new Dictionary<string, Reporting.Api.Models.Info.Event.VariableValue>
                   {
                           {"AdditionalRegNumPFR", GetPfrRegNumberOrDefaultFor(pfrOrganization, true)},
                           {"CertificateFNS", organization.SignCertificate?.Thumbprint},
                           {"CertificateFSS", organization.FssCertificate?.Thumbprint},
                           {"CertificatePFR", pfrOrganization?.ChiefCertificate?.Thumbprint},
                           {"CertificateSfr", organization.SfrCertificate?.Thumbprint},
                           {"CertificateStat", organization.SignCertificate?.Thumbprint},
                           {"RegNumFSS", organization.FssRegNumber},
                           {"RegNumPFR", GetPfrRegNumberOrDefaultFor(pfrOrganization, false)},
                           {"OKPO", organization.Okpo},
                           {"TOGS", organization.StatInspection},
                           {"UPFR", pfrOrganization?.UpfrCode},
                           {"Warrant", GetWarrantFlagFor(organization)}
                   };
        }

        /// <summary>
        /// Maps the warrant lookup to three states: no stored record gives DetectAutomatically, a
        /// record with NeedWarrantFlag false gives NotNeed, and otherwise Need.
        /// </summary>
        private string GetWarrantFlagFor(IOrganization organization)
        {
            var warrantInfo = dbQueryExecutor.Execute<IWarrantManager, WarrantDBCacheItem>(x => x.FindWarrantInfoLocal(organization));
            if (warrantInfo == null)
                return Warrant.DetectAutomatically;
            if (!warrantInfo.NeedWarrantFlag)
                return Warrant.NotNeed;
            return Warrant.Need;
        }

        /// <summary>
        /// Index 0 holds the main PFR number and index 1 the additional one. With RegNumbers of
        /// length 1, the main request checks 1 &lt; 1 (false) and returns element 0. The additional
        /// request checks 1 &lt; 2 (true) and returns null.
        /// </summary>
        private string GetPfrRegNumberOrDefaultFor(IPFROrganization organization, bool needAdditionalRegNumber)
        {
            if (organization == null)
                return null;
            var additionalRegNumberIndex = needAdditionalRegNumber ? 1 : 0;
            if (organization.RegNumbers.Length < additionalRegNumberIndex + 1)
                return null;
            return organization.RegNumbers[additionalRegNumberIndex];
        }

        /// <summary>
        /// Add-click events carry no label and no account attribution; only the view differs
        /// between callers.
        /// </summary>
        private void SubmitAddOrganizationClickEvent(MetricsConstant.Event.View view, Guid? batchId, Guid eventId)
        {
            metricsSender.Event
                         .WithTopicKey(MetricsConstant.Topic.User)
                         .WithEventPath(MetricsConstant.Event.Category.Organization, MetricsConstant.Event.Action.ClickAdd, null, view)
                         .WithVariables(CreateMetricsVariablesFor(batchId, eventId))
                         .Send();
        }

        /// <summary>
        /// The action varies while the view is fixed to AddOrganizationWindow; every current caller
        /// passes a null batchId.
        /// </summary>
        private void SubmitAddOrganizationWindowEvent(MetricsConstant.Event.Action action, Guid? batchId, Guid eventId)
        {
            metricsSender.Event
                         .WithTopicKey(MetricsConstant.Topic.User)
                         .WithEventPath(MetricsConstant.Event.Category.Organization, action, null, MetricsConstant.Event.View.AddOrganizationWindow)
                         .WithVariables(CreateMetricsVariablesFor(batchId, eventId))
                         .Send();
        }

        /// <summary>
        /// Example: batchId null gives {EventId}; a batch id gives {EventId, BatchID}. The indexer
        /// is used because BatchID is added after the initializer.
        /// </summary>
        private IDictionary<string, Reporting.Api.Models.Info.Event.VariableValue> CreateMetricsVariablesFor(Guid? batchId, Guid eventId)
        {
            var variables = new Dictionary<string, Reporting.Api.Models.Info.Event.VariableValue>
                            {
                                    {"EventId", eventId},
                            };
            if (batchId.HasValue)
                variables["BatchID"] = batchId.Value;
            return variables;
        }

        private readonly IDictionaryTools dictionaryTools;

        private readonly IMetricsSender metricsSender;
        private readonly IDBQueryExecutor dbQueryExecutor;

        /// <summary>
        /// String values sent as the Warrant variable by GetWarrantFlagFor.
        /// </summary>
        private static class Warrant
        {
            public const string Need = "Need";
            public const string NotNeed = "NotNeed";
            public const string DetectAutomatically = "DetectAutomatically";
        }
    }
}
