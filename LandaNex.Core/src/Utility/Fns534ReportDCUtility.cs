/*
 * Creates document circulations for 534 reports and finds the account and organization that suit
 * one. Create opens a session container and has the report manager build the circulation under a
 * fresh id and the current UTC time. Inside that same container it then attaches the warrant and
 * sets the creator, when those are given. GetSuitableAccount builds selector parameters from the
 * report inside the circulation and asks the same manager for a match. GetDCManager supplies that
 * manager to the base class.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
    public class Fns534ReportDCUtility : DCUtility<IFns534ReportDC>, IFns534ReportDCUtility
    {
        public IFns534ReportDC Create(FnsDCCreationParams fnsDCCreationParams)
        {
            // Passing no user id skips UpdateCreator, so the creator stays as CreateNew left it.
            return Create(fnsDCCreationParams, null);
        }

        [NotNull]
        public IFns534ReportDC Create(FnsDCCreationParams fnsDCCreationParams, Guid? userId)
        {
            using(ISessionContainer sessionContainer = sessionFactory.GetSessionCommitedContainer(true))
            {
                var id = Guid.NewGuid();
                // One timestamp serves both the circulation and its warrant, so their posting
                // dates match.
                var postingDate = DateTime.UtcNow;
                var fnsReportManager = sessionContainer.Get<IFns534ReportManager>();
                var dc = fnsReportManager.CreateNew(id, fnsDCCreationParams, postingDate);
                var warrant = fnsDCCreationParams.Warrant;
                if(warrant != null)
                {
                    var manager = sessionContainer.Get<IWarrantManager>();
                    // The warrant is added only after CreateNew, because AddWarrant needs the
                    // circulation it attaches to.
                    manager.AddWarrant(dc, warrant, postingDate);
                }
                if(userId.HasValue)
                {
                    // This runs last, after any warrant has been added, and only when the caller
                    // passed a user id.
                    fnsReportManager.UpdateCreator(dc, userId);
                }
                return dc;
            }
        }

        public AccountAndOrganization<IOrganization> GetSuitableAccount(IFnsReportDC dc, bool reassignOrganization)
        {
            using(ISessionContainer sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
            {
                IReport report = dc.GetReport();
                // Both the INN/KPP pair and the report's Knd go into the selector, so the match
                // depends on the report type as well as the organization codes.
                var accountSelectorParams = new FnsAccountSelectorParams(report.GetInnKpp(), report.Knd);
                var manager = sessionContainer.Get<IFns534ReportManager>();
                var accountAndOrganization = manager.GetSuitableAccount(accountSelectorParams);

                // The selected account is written back to the circulation only when asked;
                // otherwise this is a lookup.
                if(reassignOrganization)
                {
                    manager.AssignOrganization(dc, accountAndOrganization);
                }

                return accountAndOrganization;
            }
        }

        protected override IDCManager<IFns534ReportDC> GetDCManager(ISessionContainer sessionContainer)
        {
            return sessionContainer.Get<IFns534ReportManager>();
        }
    }
}
