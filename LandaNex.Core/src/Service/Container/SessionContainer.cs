/*
 * Gives each session its own NHibernate service. It creates one from the root container's factory
 * and resolves everything else through a child container in which INHibernateService is bound to
 * that single instance. Dispose releases only that service.
 */
using System;
using System.Collections.Generic;

using RoboContainer.Core;

using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Container
{
    public class SessionContainer : ISessionContainer, IDisposable
    {
        public SessionContainer(IContainerProvider containerProvider)
        {
            var container = containerProvider.Container;
            var hibernateServiceFactory = container.Get<INHibernateServiceFactory>();
            hibernateService = hibernateServiceFactory.Create(true);
            // Binding the instance in the child container means services resolved from this
            // container that take INHibernateService get this instance rather than another one.
            subContainer = container.With(configurator => configurator.ForPlugin<INHibernateService>().UseInstance(hibernateService));
        }

        public T Get<T>()
        {
            return subContainer.Get<T>();
        }

        public object Get(Type type)
        {
            return subContainer.Get(type);
        }

        public IEnumerable<T> GetAll<T>()
        {
            return subContainer.GetAll<T>();
        }

        public IEnumerable<object> GetAll(Type type)
        {
            return subContainer.GetAll(type);
        }

        public virtual void Dispose()
        {
            hibernateService.Dispose();
        }

        protected readonly INHibernateService hibernateService;
        private readonly IContainer subContainer;
    }
}
