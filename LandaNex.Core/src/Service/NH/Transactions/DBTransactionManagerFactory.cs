/*
 * Chooses the transaction manager for an NHibernate service. The concurrent manager is used only
 * when a concurrent transaction is requested and either the server is SQL Server Compact or FNS
 * batch handling is enabled.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Transactions
{
	public class DBTransactionManagerFactory : IDBTransactionManagerFactory
	{
		public DBTransactionManagerFactory(TelnoVik.GARLENOR.LandaNex.Core.Settings.IKELiteCoreSettings settings)
		{
			this.settings = settings;
		}
		
		public IDBTransactionManager Create(INHibernateService hibernateService, bool concurrentTransaction)
		{
			if (hibernateService == null)
				throw new ArgumentNullException(nameof(hibernateService));
			var useBatchHandling = settings.FnsBatchHandlingSettings.BatchHandlingEnabled;
			// For example, an MSSqlCE server with concurrentTransaction false still gets the plain
			// DBTransactionManager.
			return (hibernateService.DBServerType == ServerTypes.MSSqlCE || useBatchHandling) && concurrentTransaction
				? (IDBTransactionManager)new ConcurrentDBTransactionManager(hibernateService)
				: new DBTransactionManager(hibernateService);
		}
		
		private readonly LandaNex.Core.Settings.IKELiteCoreSettings settings;
	}
}
