/*
 * Creates ION circulations with an optional warrant and finds the account and organization suited
 * to one. Create builds the circulation through the ION manager with a new id and the current UTC
 * time. When the parameters carry a warrant, it attaches it with the same timestamp inside the
 * same session container. GetAccount opens a plain session container and selects by the INN/KPP
 * pair read straight from the circulation.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
    public class FnsIonDCUtility : DCUtility<IFnsIonDC>, IFnsIonDCUtility
    {
        public IFnsIonDC Create(FnsDCCreationParams fnsDCCreationParams)
        {
            using(ISessionContainer sessionContainer = sessionFactory.GetSessionCommitedContainer(true))
            {
                var postingDate = DateTime.UtcNow;
                var id = Guid.NewGuid();
                var dc = sessionContainer.Get<IFnsIonManager>().CreateNew(id, fnsDCCreationParams, postingDate);
                var warrant = fnsDCCreationParams.Warrant;
                // With no warrant in the parameters, the circulation is returned as created.
                if(warrant != null)
                {
                    var manager = sessionContainer.Get<IWarrantManager>();
                    manager.AddWarrant(dc, warrant, postingDate);
                }
                return dc;
            }
        }

        public AccountAndOrganization<IOrganization> GetAccount(IFnsIonDC dc)
        {
            using(ISessionContainer sessionContainer = sessionFactory.GetSessionContainer())
            {
                // Unlike the creation path, this lookup uses GetSessionContainer rather than the
                // committed container.
                return sessionContainer.Get<IFnsIonManager>().GetSuitableAccount(new FnsAccountSelectorParams(dc.GetInnKpp()));
            }
        }

        protected override IDCManager<IFnsIonDC> GetDCManager(ISessionContainer sessionContainer)
        {
            return sessionContainer.Get<IFnsIonManager>();
        }
    }
}
