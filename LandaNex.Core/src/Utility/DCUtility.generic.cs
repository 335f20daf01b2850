/*
 * Base class for typed circulation utilities. A subclass supplies the manager for TDC from a given
 * session container, and Find and GetActive open a plain session container, fetch that manager and
 * delegate to it. The factory field is protected so subclasses can open their own containers,
 * including committed ones for writes.
 */
using System;
using System.Collections.Generic;


using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
    public abstract class DCUtility<TDC>
        where TDC : IDC
    {
        #region Constructor

        protected DCUtility()
            : this(KEContainer.Instance.Get<ISessionContainerFactory>())
        {
        }

        protected DCUtility(ISessionContainerFactory sessionFactory)
        {
            this.sessionFactory = sessionFactory;
        }

        #endregion

        #region IDCUtility<TDC> Members

        public TDC Find(Guid dcId)
        {
            using (var sessionContainer = sessionFactory.GetSessionContainer())
                return GetDCManager(sessionContainer).Find(dcId);
        }


        public ICollection<TDC> GetActive()
        {
            using (var sessionContainer = sessionFactory.GetSessionContainer())
                return GetDCManager(sessionContainer).GetActive();
        }

        #endregion

        protected readonly ISessionContainerFactory sessionFactory;

        /// <summary>
        /// Called afresh with each operation's newly opened container.
        /// </summary>
        protected abstract IDCManager<TDC> GetDCManager(ISessionContainer sessionContainer);
    }
}
