/*
 * Base for NHibernate event listeners: it keeps a fixed list of notifiers and hands each non-null
 * event to every notifier whose CanNotify accepts it.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using LandaNex.Common.Tools.Attributes;
using JetBrains.Annotations;
using NHibernate.Event;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Events
{
    [InstanceIsThreadSafe]
    internal abstract class NHibernateEventListener<TEvent> where TEvent : AbstractEvent
    {
        [NotNull]
        private readonly IEnumerable<INHibernateEventsNotifier<TEvent>> hibernateEventsNotifiers;

        protected NHibernateEventListener([NotNull] IEnumerable<INHibernateEventsNotifier<TEvent>> hibernateEventsNotifiers)
        {
            if(hibernateEventsNotifiers == null)
                throw new System.ArgumentNullException("hibernateEventsNotifiers");
            // ToArray copies the sequence once, so a lazy sequence is not enumerated again on
            // every event, and later changes to it are not seen.
            this.hibernateEventsNotifiers = hibernateEventsNotifiers.ToArray();
        }

        public void OnEvent([CanBeNull] TEvent anEvent)
        {
            if(anEvent == null)
                return;
            // Notifiers run in list order, and each Notify checks CanNotify again before building
            // its event.
            hibernateEventsNotifiers
                .Where(notifier => notifier.CanNotify(anEvent))
                .ForEach(notifier => notifier.Notify(anEvent));
        }
    }
}
