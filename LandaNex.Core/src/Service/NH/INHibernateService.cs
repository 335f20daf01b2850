/*
 * Declares the database service used by the managers. A factory creates service instances,
 * optionally with an open session. Each instance offers transaction calls, query execution,
 * persistence and lookup by Guid. Start, commit and rollback are separate calls, so callers must
 * pair them themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Dialect;
using NHibernate.Loader.Custom;
using RoboContainer.Core;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH
{
    /// <summary>
    /// InstanceIsThreadSafe marks this factory as usable across threads, and the Plugin attribute
    /// asks the container to always reuse its implementation.
    /// </summary>
    [InstanceIsThreadSafe]
    [Plugin(ReusePluggable = ReusePolicy.Always)]
    public interface INHibernateServiceFactory : IDisposable
    {
        /// <summary>
        /// Создать сессию
        /// </summary>
        /// <param name="openSession">Открыть сессию, если true</param>
        [NotNull]
        INHibernateService Create(bool openSession = true);
    }

    /// <summary>
    /// Unlike the factory, this interface carries no thread-safety mark. Each instance is
    /// disposable, so whoever creates one disposes it.
    /// </summary>
    public interface INHibernateService : IDisposable
    {
        void StartTransaction();
        void CommitTransaction();
        void RollbackTransaction();

        [NotNull]
        List<TResult> ExecuteQuery<TResult>(
            [NotNull] DatabaseQuery databaseQuery,
            [CanBeNull] IEnumerable<IEventNotifier> eventNotifiers);

        [NotNull]
        List<TResult> ExecuteQuery<TResult>([NotNull] DatabaseQuery databaseQuery);

        /// <summary>
        /// The overloads differ only in what they add: event notifiers, an unlimited execution time
        /// flag, query parameters, or a row window given by a start row number and a maximum count.
        /// </summary>
        [NotNull]
        IList ExecuteSqlQuery(
            [NotNull] string sqlRequest,
            [CanBeNull] IEnumerable<ScalarReturn> scalarReturns,
            [CanBeNull] IEnumerable<IEventNotifier> eventNotifiers);

        [NotNull]
        IList ExecuteSqlQuery(
            [NotNull] string sqlRequest,
            [CanBeNull] IEnumerable<ScalarReturn> scalarReturns);

        [NotNull]
        IList ExecuteSqlQuery(
            [NotNull] string sqlRequest,
            [CanBeNull] IEnumerable<ScalarReturn> scalarReturns,
            bool unlimitedExecutionTime);

        [NotNull]
        IList ExecuteSqlQuery(
            [NotNull] string sqlRequest,
            [CanBeNull] IEnumerable<QueryParameter> parameters,
            [CanBeNull] IEnumerable<ScalarReturn> scalarReturns);

        [NotNull]
        IList ExecuteSqlQuery(
            [NotNull] string sqlRequest,
            long rowNumberFrom,
            long maxRowsCount,
            [CanBeNull] IEnumerable<ScalarReturn> scalarReturns);

        void Save(object obj);
        void Update(object obj);
        void SaveOrUpdate(object obj);
        void Remove(object obj);

        /// <summary>
        /// Метод для поиска любого объекта. Если объект не существует, вернет null
        /// </summary>
        [CanBeNull]
        T Find<T>(Guid objId);

        /// <summary>
        /// Метод для поиска любого объекта. Если объект не существует, вернет null
        /// </summary>
        [CanBeNull]
        object Find(Type type, Guid objId);

        /// <summary>
        /// Unlike Find, Get is declared never null, so a missing object is not signalled by
        /// returning null.
        /// </summary>
        [NotNull]
        T Get<T>(Guid objId);

        INotificationBus NotificationBus { get; }

        ServerTypes DBServerType { get; }

        ISession OpenSession();
    }
}
