/*
 * Drives one NHibernate transaction at a time through INHibernateService, tracked by an instance
 * flag. BeginTransaction starts a transaction unless one is already open. FinishTransaction
 * commits it, or rolls it back when the thread is already unwinding from an exception or the
 * commit fails, and clears the flag in every case. The keyPrefix arguments are accepted for the
 * interface but not used here.
 */
using System;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using log4net;
using NHibernate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Transactions
{
    public class DBTransactionManager : IDBTransactionManager
    {
        public DBTransactionManager([NotNull] INHibernateService hibernateService)
        {
            if (hibernateService == null)
                throw new ArgumentNullException("hibernateService");
            this.hibernateService = hibernateService;
        }

        #region Implementation of IDBTransactionManager

        public void BeginTransaction(string[] keyPrefix = null)
        {
            // Nested begin calls are ignored, so the first FinishTransaction ends the transaction
            // for all of them.
            if(inTransaction)
                return;
            try
            {
                hibernateService.StartTransaction();
                inTransaction = true;
            }
            catch(Exception e)
            {
                log.Error("Error while trying to create transaction", e);
                inTransaction = false;
                throw;
            }
        }

        public void FinishTransaction(string[] keyPrefix = null)
        {
            if(!inTransaction)
                return;

            try
            {
                CommitOrRollback();
            }
            finally
            {
                // The flag is cleared even when commit or rollback throws, so the next
                // BeginTransaction starts a fresh transaction.
                inTransaction = false;
            }
        }

        #endregion

        /// <summary>
        /// Mono has no Marshal.GetExceptionCode (PlatformNotSupportedException): there the commit goes ahead,
        /// and an exception of the work still reaches the caller.
        /// </summary>
        private static bool ExceptionIsPropagating()
        {
            try
            {
                // A non-zero code means an exception is being thrown on this thread, for example
                // when FinishTransaction runs from a finally block during unwinding.
                return Marshal.GetExceptionCode() != 0;
            }
            catch (PlatformNotSupportedException)
            {
                return false;
            }
        }

        private void CommitOrRollback()
        {
            var commited = false;
            try
            {
                // Returning here leaves commited false, so the finally block rolls back instead of
                // committing.
                if (ExceptionIsPropagating())
                    return;

                hibernateService.CommitTransaction();
                commited = true;
            }
            catch (Exception ex)
            {
                log.Error("Error while trying to commit transaction", ex);
                throw;
            }
            finally
            {
                if(!commited)
                    Rollback();
            }
        }

        private void Rollback()
        {
            try
            {
                hibernateService.RollbackTransaction();
            }
            catch (TransactionException ex)
            {
                // A TransactionException without an inner exception is swallowed; one that wraps
                // another exception is rethrown.
                if(ex.InnerException != null)
                    throw;
            }
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(DBTransactionManager));
        private bool inTransaction;
        private readonly INHibernateService hibernateService;
    }
}
