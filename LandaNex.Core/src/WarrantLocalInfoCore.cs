/*
 * Reads and writes locally cached warrant records through a session container factory. Each method
 * opens its own session container and disposes it before returning. Reads use a plain container,
 * while saving and removal use GetSessionCommitedContainer(false). The factory passed to the
 * constructor is the only state shared across calls.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
	[UsedImplicitly]
	public class WarrantLocalInfoCore : IWarrantLocalInfoCore
	{
		public WarrantLocalInfoCore(ISessionContainerFactory sessionFactory)
		{
			this.sessionFactory = sessionFactory;
		}

		public ICollection<WarrantDBCacheItem> GetAll()
		{
			using (var session = sessionFactory.GetSessionContainer())
			{
				var query = new SelectObjectListQuery(typeof(WarrantDBCacheItem));
				var queryManager = session.Get<IQueryManager>();
				return queryManager.ExecuteQuery<WarrantDBCacheItem>(query);
			}
		}

		/// <summary>
		/// Returns null, without any warrant lookup, when the account is unknown or has no
		/// organization with this INN and KPP.
		/// </summary>
		public WarrantDBCacheItem Find(Guid accountId, string inn, string kpp)
		{
			using (var session = sessionFactory.GetSessionContainer())
			{
				var account = session.Get<IAccountManager>().FindAccount(accountId);
				if(account == null)
					return null;
				var org = account.FindOrganization(new InnKpp(inn, kpp));
				if(org == null)
					return null;
				return session.Get<IWarrantManager>().FindWarrantInfoLocal(org);
			}
		}

		public void Save(WarrantDBCacheItem item)
		{
			using (var session = sessionFactory.GetSessionCommitedContainer(false))
				session.Get<IWarrantManager>().SaveWarrantInfoLocal(item);
		}

		public void Remove(WarrantDBCacheItem item)
		{
			// Removal goes by the item's Organization, not by the item itself.
			using (var session = sessionFactory.GetSessionCommitedContainer(false)) 
				session.Get<IWarrantManager>().RemoveIfExists(item.Organization);
		}
		
		private readonly ISessionContainerFactory sessionFactory;
	}
}
