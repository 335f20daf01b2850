/*
 * Builds one NHibernate session factory at construction and hands out NHibernateService instances
 * that all share it. The configuration comes from NHibernateConfigurationFactory, with post-commit
 * update, insert and delete listeners added, each of which is given the notification bus. The SQL
 * pager is chosen from the dialect named in that configuration, and the server type is copied from
 * the database service. Create can open a session right away, and Dispose releases the session
 * factory and sets the field to null.
 */
using System;
using JetBrains.Annotations;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Dialect;
using NHibernate.Event;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Core.Service.DatabaseService;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Events;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Pagination;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH
{
    [InstanceIsThreadSafe]
    public class NHibernateServiceFactory : INHibernateServiceFactory
    {
        /// <summary>
        /// Used by the container: it takes the SQL service from a new DbServiceFactory and
        /// delegates to the full constructor.
        /// </summary>
        [ContainerConstructor]
        public NHibernateServiceFactory([NotNull] INotificationBus notificationBus,
                                        [NotNull] ISQLQueryPagerFactory sqlQueryPagerFactory)
            : this(notificationBus, new DbServiceFactory().CreateSqlService(), sqlQueryPagerFactory)
        {
        }

        public NHibernateServiceFactory([NotNull] INotificationBus notificationBus,
                                        [NotNull] IDbService service,
                                        [NotNull] ISQLQueryPagerFactory sqlQueryPagerFactory)
        {
            if(notificationBus == null)
                throw new ArgumentNullException("notificationBus");
            if(service == null)
                throw new ArgumentNullException("service");
            if(sqlQueryPagerFactory == null)
                throw new ArgumentNullException("sqlQueryPagerFactory");
            this.notificationBus = notificationBus;
            serverType = service.ServerType;
            Configuration configuration = CreateConfiguration(service);
            // The dialect is resolved from the same properties the session factory is built from,
            // so the pager targets the SQL dialect the sessions use.
            sqlQueryPager = sqlQueryPagerFactory.CreateFor(Dialect.GetDialect(configuration.Properties));
            sessionFactory = configuration.BuildSessionFactory();
        }

        public void Dispose()
        {
            // The null check and the reset to null make a second Dispose call do nothing.
            if(sessionFactory != null)
            {
                sessionFactory.Dispose();
                sessionFactory = null;
            }
        }

        /// <summary>
        /// openSession defaults to true; passing false returns a service whose OpenSession has not
        /// been called.
        /// </summary>
        public INHibernateService Create(bool openSession = true)
        {
            var service = new NHibernateService(sessionFactory, notificationBus, serverType, sqlQueryPager);
            if(openSession)
                service.OpenSession();
            return service;
        }

        private Configuration CreateConfiguration(IDbService service)
        {
            Configuration configuration = NHibernateConfigurationFactory.Create(service);

            // Assigning new arrays replaces any post-commit listeners already set, so there is
            // exactly one listener per kind, fired only after a transaction commits.
            configuration.EventListeners.PostCommitUpdateEventListeners = new IPostUpdateEventListener[] {new NHibernatePostUpdateEventListener(notificationBus)};
            configuration.EventListeners.PostCommitInsertEventListeners = new IPostInsertEventListener[] {new NHibernatePostInsertEventListener(notificationBus)};
            configuration.EventListeners.PostCommitDeleteEventListeners = new IPostDeleteEventListener[] {new NHibernatePostDeleteEventListener(notificationBus)};

            return configuration;
        }

        private ISessionFactory sessionFactory;
        private readonly INotificationBus notificationBus;
        private readonly ServerTypes serverType;
        private readonly ISQLQueryPager sqlQueryPager;
    }
}
