/*
 * Callers open a session, start a transaction, save, update or query through it, and then commit
 * or roll back; each of these operations first checks the disposed flag. Objects handed to Save,
 * Update or SaveOrUpdate are remembered so a rollback can reload them, and notifiers passed with
 * queries are held until a commit sends them to the notification bus. SQL Server Compact errors
 * raised inside most operations are rethrown as KESqlException with a message naming the
 * operation. Paged queries hand the SQL to the injected pager and then run it like any other
 * query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Diagnostics;
using JetBrains.Annotations;
using NHibernate;
using NHibernate.Loader.Custom;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Pagination;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH
{
    /// <summary>
    /// Wraps one NHibernate session, tracks objects saved in the current transaction, and sends
    /// queued notices only after a commit.
    /// </summary>
    public class NHibernateService : INHibernateService
    {
        /// <summary>
        /// Each dependency is null-checked before its field is set, while dbServerType is stored
        /// without a check and only handed back through DBServerType.
        /// </summary>
        public NHibernateService(
            [NotNull] ISessionFactory sessionFactory,
            [NotNull] INotificationBus notificationBus,
            ServerTypes dbServerType,
            [NotNull] ISQLQueryPager sqlQueryPager)
        {
            if(sessionFactory == null)
                throw new ArgumentNullException("sessionFactory");
            this.sessionFactory = sessionFactory;
            if(notificationBus == null)
                throw new ArgumentNullException("notificationBus");
            this.notificationBus = notificationBus;
            this.dbServerType = dbServerType;
            if(sqlQueryPager == null)
                throw new ArgumentNullException("sqlQueryPager");
            this.sqlQueryPager = sqlQueryPager;
        }

        /// <summary>
        /// The new session is kept for later calls and also returned, so a caller may use it
        /// directly. The transaction, save and query methods use the field without a null check, so
        /// this must be called before them.
        /// </summary>
        public ISession OpenSession()
        {
            EnsureThisObjectIsNotDisposed();
            // Opening again replaces the field without closing the earlier session.
            return session = sessionFactory.OpenSession();
        }

        /// <summary>
        /// The disposed flag stops a second Dispose from closing the session twice.
        /// </summary>
        public void Dispose()
        {
            // Dispose does not call EnsureThisObjectIsNotDisposed, so it can be called any number
            // of times without throwing ObjectDisposedException.
            TryCatchingSqlCEException("Ошибка при закрытии сессии",
                                      () =>
                                          {
                                              if(!disposed)
                                              {
                                                  // If OpenSession was never called, session is null
                                                  // here and there is nothing to close.
                                                  if(session != null)
                                                  {
                                                      session.Close();
                                                      session.Dispose();
                                                      session = null;
                                                  }
                                                  // The flag is set even when no session was ever
                                                  // opened, so every later call other than Dispose
                                                  // fails with ObjectDisposedException.
                                                  disposed = true;
                                              }
                                          });
        }

        public INotificationBus NotificationBus
        {
            get { return notificationBus; }
        }

        public ServerTypes DBServerType
        {
            get { return dbServerType; }
        }

        /// <summary>
        /// Saved objects and queued notices are cleared so nothing from an earlier transaction
        /// carries over.
        /// </summary>
        public void StartTransaction()
        {
            TryCatchingSqlCEException("Ошибка при старте транзакции",
                                      () =>
                                          {
                                              EnsureThisObjectIsNotDisposed();
                                              // The lists are cleared before BeginTransaction
                                              // runs, so if it throws they are already empty and
                                              // the flag keeps its old value.
                                              sessionSavedObjects.Clear();
                                              session.BeginTransaction();
                                              eventNotifiers.Clear();
                                              inTransaction = true;
                                          });
        }

        public void CommitTransaction()
        {
            TryCatchingSqlCEException("Ошибка при коммите транзакции",
                                      () =>
                                          {
                                              EnsureThisObjectIsNotDisposed();
                                              // Flush before commit so pending changes are written
                                              // inside this transaction.
                                              session.Flush();
                                              session.Transaction.Commit();
                                              // Notices go out only after a successful commit; if
                                              // Commit throws, they stay queued until the next
                                              // Start or Rollback clears them.
                                              eventNotifiers.ForEach(notifier =>
                                                                         {
                                                                             // Null entries can reach the list because AddRange
                                                                             // copies whatever the caller's sequence holds; they
                                                                             // are skipped here.
                                                                             if(notifier != null)
                                                                                 notifier.Notify(notificationBus);
                                                                         });
                                              // If a notifier throws, the rest go unsent and the
                                              // exception leaves both lists filled until the next
                                              // Start or Rollback.
                                              eventNotifiers.Clear();
                                              sessionSavedObjects.Clear();
                                              inTransaction = false;
                                          });
        }

        /// <summary>
        /// Each saved object is reloaded from the database after the rollback so in-memory state
        /// no longer holds the discarded changes.
        /// </summary>
        public void RollbackTransaction()
        {
            TryCatchingSqlCEException("Ошибка при откате транзакции",
                                      () =>
                                          {
                                              EnsureThisObjectIsNotDisposed();
                                              session.Transaction.Rollback();
                                              // Refresh runs after the rollback, so it reads the
                                              // committed row. For example, an object whose Name
                                              // was changed from A to B and then saved gets Name A
                                              // back.
                                              foreach(object o in sessionSavedObjects)
                                              {
                                                  try
                                                  {
                                                      // Objects that cannot be refreshed, for example ones
                                                      // never written, are skipped so the rollback still
                                                      // runs.
                                                      session.Refresh(o);
                                                  }
                                                  catch(HibernateException)
                                                  {
                                                  }
                                              }
                                              // Reached only if no refresh throws anything other
                                              // than HibernateException; any other exception
                                              // leaves both lists filled.
                                              sessionSavedObjects.Clear();
                                              eventNotifiers.Clear();
                                              inTransaction = false;
                                          });
        }

        public void Save(object obj)
        {
            EnsureThisObjectIsNotDisposed();
            // Each object is recorded only once, however many times it is saved in a transaction.
            if(!sessionSavedObjects.Contains(obj))
                sessionSavedObjects.Add(obj);
            // The object is recorded before this runs, so a failing save still leaves it in the
            // list for a rollback to refresh.
            TryCatchingSqlCEException("Ошибка при сохранении объекта в сессии", () => session.Save(obj));
        }

        public void Update(object obj)
        {
            EnsureThisObjectIsNotDisposed();
            // Contains compares with Equals, so two distinct instances that are equal by Equals
            // are recorded once, and only the first one is refreshed on rollback.
            if(!sessionSavedObjects.Contains(obj))
                sessionSavedObjects.Add(obj);
            TryCatchingSqlCEException("Ошибка при обновлении объекта в сессии", () => session.Update(obj));
        }

        public void SaveOrUpdate(object obj)
        {
            EnsureThisObjectIsNotDisposed();
            if(!sessionSavedObjects.Contains(obj))
                sessionSavedObjects.Add(obj);
            TryCatchingSqlCEException("Ошибка при сохранении или обновлении объекта в сессии", () => session.SaveOrUpdate(obj));
        }

        public IList ExecuteSqlQuery(string sqlRequest, IEnumerable<ScalarReturn> scalarReturns)
        {
            // This form binds no parameters, queues no notifiers and keeps the default timeout.
            return ExecuteSqlQuery(sqlRequest, null, scalarReturns, null, false);
        }

        public IList ExecuteSqlQuery(string sqlRequest, IEnumerable<ScalarReturn> scalarReturns, bool unlimitedExecutionTime)
        {
            return ExecuteSqlQuery(sqlRequest, null, scalarReturns, null, unlimitedExecutionTime);
        }

        public IList ExecuteSqlQuery(string sqlRequest, IEnumerable<QueryParameter> parameters, IEnumerable<ScalarReturn> scalarReturns)
        {
            return ExecuteSqlQuery(sqlRequest, parameters, scalarReturns, null, false);
        }

        /// <summary>
        /// The pager rewrites the SQL to return rowNumberFrom and up to maxRowsCount rows for this
        /// server's dialect.
        /// </summary>
        public IList ExecuteSqlQuery(string sqlRequest, long rowNumberFrom, long maxRowsCount, IEnumerable<ScalarReturn> scalarReturns)
        {
            if(sqlRequest == null)
                throw new ArgumentNullException("sqlRequest");
            string request = sqlQueryPager.GetSQL(sqlRequest, rowNumberFrom, maxRowsCount);
            // The rewritten SQL goes through the two-argument overload, so a paged query binds no
            // parameters, queues no notifiers and keeps the default timeout.
            return ExecuteSqlQuery(request, scalarReturns);
        }

        /// <summary>
        /// Unlike Find, a missing object throws instead of returning null.
        /// </summary>
        public T Get<T>(Guid objId)
        {
            T obj = Find<T>(objId);
            // ReferenceEquals ignores any == operator that T might define, so only a true null
            // counts as missing.
            if(ReferenceEquals(obj, null))
                throw new ObjectNotFoundException(typeof(T), objId);
            return obj;
        }

        public T Find<T>(Guid objId)
        {
            EnsureThisObjectIsNotDisposed();
            // NHibernate's ISession.Get returns null when no row has this id, and that null is
            // passed on to the caller.
            return session.Get<T>(objId);
        }

        public object Find(Type type, Guid objId)
        {
            EnsureThisObjectIsNotDisposed();
            return session.Get(type, objId);
        }

        public void Remove(object obj)
        {
            EnsureThisObjectIsNotDisposed();
            // Deleted objects are not added to the saved list, so a rollback does not refresh
            // them.
            session.Delete(obj);
        }

        public List<TResult> ExecuteQuery<TResult>(DatabaseQuery databaseQuery)
        {
            return ExecuteQuery<TResult>(databaseQuery, null);
        }

        public List<TResult> ExecuteQuery<TResult>(DatabaseQuery databaseQuery, IEnumerable<IEventNotifier> anEventNotifiers)
        {
            EnsureThisObjectIsNotDisposed();
            // The query is built outside the wrapper, so a SQL Server Compact error raised while
            // building it is not turned into KESqlException.
            IQuery query = databaseQuery.GetQuery(session);
            // Notices are queued only when the query succeeds and are sent at the next commit.
            return TryCatchingSqlCEException("", () =>
                                                     {
                                                         // The results are copied into a new list, and the
                                                         // notifiers are added only after List has succeeded.
                                                         var result = new List<TResult>(query.List<TResult>());
                                                         if(anEventNotifiers != null)
                                                             eventNotifiers.AddRange(anEventNotifiers);
                                                         return result;
                                                     });
        }

        public IList ExecuteSqlQuery(string sqlRequest, IEnumerable<ScalarReturn> scalarReturns, IEnumerable<IEventNotifier> anEventNotifiers)
        {
            return ExecuteSqlQuery(sqlRequest, null, scalarReturns, anEventNotifiers, false);
        }

        [NotNull]
        public IList ExecuteSqlQuery([NotNull] string sqlRequest, [CanBeNull] IEnumerable<QueryParameter> parameters, [CanBeNull] IEnumerable<ScalarReturn> scalarReturns, [CanBeNull] IEnumerable<IEventNotifier> anEventNotifiers, bool unlimitedExecutionTime)
        {
            EnsureThisObjectIsNotDisposed();
            // As in ExecuteQuery, the query is created outside the wrapper, so errors here reach
            // the caller unwrapped.
            ISQLQuery query = session.CreateSQLQuery(sqlRequest);
            if(parameters != null)
            {
                // The three items of each parameter are passed to SetParameter in order.
                foreach(var parameter in parameters)
                    query.SetParameter(parameter.Item1, parameter.Item2, parameter.Item3);
            }
            if(scalarReturns != null)
            {
                // Once scalars are declared, NHibernate returns only those column aliases,
                // converted to the given types.
                foreach(var scalarReturn in scalarReturns)
                    query.AddScalar(scalarReturn.ColumnAlias, scalarReturn.Type);
            }
            // A timeout of zero removes the limit for this query alone.
            if(unlimitedExecutionTime)
                query.SetTimeout(0);
            return TryCatchingSqlCEException("Ошибка при выполнении запроса SQL", () =>
                                                                                      {
                                                                                          IList result = query.List();
                                                                                          // If List throws, nothing is queued, so a failed
                                                                                          // query never sends notices at commit.
                                                                                          if(anEventNotifiers != null)
                                                                                              eventNotifiers.AddRange(anEventNotifiers);
                                                                                          return result;
                                                                                      });
        }

        /// <summary>
        /// Only SQL Server Compact errors are wrapped in KESqlException with the message; other
        /// exceptions pass through unchanged.
        /// </summary>
        private void TryCatchingSqlCEException([NotNull] string message, [NotNull] Action action)
        {
            try
            {
                // The original SqlCeException becomes the inner exception, so its details are
                // kept.
                action();
            }
            catch(SqlCeException exception)
            {
                throw new KESqlException(message, exception);
            }
        }

        /// <summary>
        /// The three overloads differ only in what the delegate returns: nothing, an IList or a
        /// typed list.
        /// </summary>
        private IList TryCatchingSqlCEException([NotNull] string message, [NotNull] Func<IList> action)
        {
            try
            {
                return action();
            }
            catch(SqlCeException exception)
            {
                throw new KESqlException(message, exception);
            }
        }

        private List<TResult> TryCatchingSqlCEException<TResult>([NotNull] string message, [NotNull] Func<List<TResult>> action)
        {
            try
            {
                return action();
            }
            catch(SqlCeException exception)
            {
                throw new KESqlException(message, exception);
            }
        }

        private void EnsureThisObjectIsNotDisposed()
        {
            // GetType gives the runtime type, so a subclass reports its own name in the exception.
            if(disposed)
                throw new ObjectDisposedException(GetType().FullName);
        }

        /// <summary>
        /// Because of Conditional("DEBUG"), calls to this method and the evaluation of their
        /// arguments are removed from builds compiled without the DEBUG symbol.
        /// </summary>
        [Conditional("DEBUG")]
        private static void Check(bool condition)
        {
            if(!condition)
                throw new ApplicationException("Assertion");
        }

        private readonly ISessionFactory sessionFactory;
        [NotNull]
        private readonly INotificationBus notificationBus;
        private readonly ServerTypes dbServerType;
        /// <summary>
        /// Holds the objects passed to Save, Update or SaveOrUpdate since the last Start, Commit or
        /// Rollback; Rollback refreshes each one.
        /// </summary>
        [NotNull]
        private readonly List<object> sessionSavedObjects = new List<object>();
        /// <summary>
        /// Holds the notifiers gathered from successful queries in the current transaction; Commit
        /// sends them, and Start and Rollback discard them.
        /// </summary>
        [NotNull]
        private readonly List<IEventNotifier> eventNotifiers = new List<IEventNotifier>();
        private readonly ISQLQueryPager sqlQueryPager;

        /// <summary>
        /// This is null before OpenSession and after Dispose, and OpenSession replaces it on each
        /// call.
        /// </summary>
        private ISession session;
        private bool inTransaction;
        /// <summary>
        /// Once set to true, this flag is never reset.
        /// </summary>
        private bool disposed;
    }
}
