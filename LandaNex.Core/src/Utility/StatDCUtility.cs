/*
 * Creates statistical report circulations from a file and finds the account and organization
 * suited to one, each call in its own session container through IStatReportDCManager. Creation
 * passes only the document proxy and the current UTC time, and no id is generated here.
 */
using System;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
    public class StatDCUtility : DCUtility<IStatReportDC>, IStatDCUtility
    {
        public IStatReportDC Create(File fileName)
        {
            using(var sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
            {
                var postingDate = DateTime.UtcNow;
                return sessionContainer.Get<IStatReportDCManager>().CreateNew(DocumentProxyFactory.Create(fileName), postingDate);
            }
        }

        public AccountAndOrganization<IOrganization> GetAccount(IStatReportDC dc)
        {
            using(ISessionContainer sessionContainer = sessionFactory.GetSessionContainer())
            {
                // Selection is left to the manager, which receives the whole circulation rather
                // than selector parameters.
                return sessionContainer.Get<IStatReportDCManager>().GetSuitableAccount(dc);
            }
        }

        protected override IDCManager<IStatReportDC> GetDCManager(ISessionContainer sessionContainer)
        {
            return sessionContainer.Get<IStatReportDCManager>();
        }
    }
}
