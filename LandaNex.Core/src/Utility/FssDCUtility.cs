/*
 * Creates FSS circulations from a file and finds the account and organization suited to one. Each
 * call opens its own session container and delegates to the FSS manager.
 */
using System;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Fss;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
    public class FssDCUtility : DCUtility<IFssDC>, IFssDCUtility
    {
        public IFssDC Create(File fileName)
        {
            using(ISessionContainer sessionContainer = sessionFactory.GetSessionCommitedContainer(false))
            {
                var postingDate = DateTime.UtcNow;
                var manager = sessionContainer.Get<IFssManager>();
                // No id is generated here; CreateNew receives only the file's document proxy and
                // the current UTC time.
                return manager.CreateNew(DocumentProxyFactory.Create(fileName), postingDate);
            }
        }

        public AccountAndOrganization<IOrganization> GetAccount(IFssDC dc)
        {
            using(ISessionContainer sessionContainer = sessionFactory.GetSessionContainer())
            {
                // The whole circulation is handed to the manager, which does the selection itself;
                // no selector parameters are built here.
                return sessionContainer.Get<IFssManager>().GetSuitableAccount(dc);
            }
        }

        protected override IDCManager<IFssDC> GetDCManager(ISessionContainer sessionContainer)
        {
            return sessionContainer.Get<IFssManager>();
        }
    }
}
