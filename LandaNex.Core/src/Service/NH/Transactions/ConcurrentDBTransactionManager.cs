/*
 * Serializes database transactions around a DBTransactionManager owned by each instance.
 * BeginTransaction takes PrefixedLock for the given key prefixes and holds it until the matching
 * FinishTransaction, so callers must pair the two calls with the same keyPrefix. Commit or
 * rollback also runs under one static lock shared by all instances, so finishes happen one at a
 * time in the process.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.Synchronization;
using JetBrains.Annotations;
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Transactions
{
    public class ConcurrentDBTransactionManager : IDBTransactionManager
    {
        public ConcurrentDBTransactionManager([NotNull] INHibernateService hibernateService)
        {
            if(hibernateService == null)
                throw new ArgumentNullException("hibernateService");
            dbTransactionManager = new DBTransactionManager(hibernateService);
        }

        #region Implementation of IDBTransactionManager

        public void BeginTransaction(string[] keyPrefix = null)
        {
            PrefixedLock.Acquire(keyPrefix);
            try
            {
                dbTransactionManager.BeginTransaction(keyPrefix);
            }
            catch
            {
                // When starting fails, the prefix lock is released before rethrowing, because the
                // caller gets an exception instead of an open transaction.
                TryExit(keyPrefix);
                throw;
            }
        }

        public void FinishTransaction(string[] keyPrefix)
        {
            try
            {
                lock (globalLock)
                {
                    dbTransactionManager.FinishTransaction(keyPrefix);
                }
            }
            finally
            {
                TryExit(keyPrefix);
            }
        }

        #endregion

        private void TryExit(string[] keyPrefix)
        {
            try
            {
                // Release failures are logged and swallowed, so they never replace an exception
                // from BeginTransaction or FinishTransaction.
                PrefixedLock.Release(keyPrefix);
            }
            catch (Exception error)
            {
                log.Error("ConcurrentDBTransactionManager. Error while trying to exit from monitor", error);
            }
        }

        private readonly IDBTransactionManager dbTransactionManager;
        private static readonly ILog log = LogManager.GetLogger(typeof(ConcurrentDBTransactionManager));
        private static readonly object globalLock = new object();
    }
}
