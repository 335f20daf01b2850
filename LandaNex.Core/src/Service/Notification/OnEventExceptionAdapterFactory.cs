/*
 * Chooses which exception handler guards a subscriber, as one step of the fluent subscription
 * chain. ByDefault, ByHandler and Ignore each record a choice and return the composer so the chain
 * can continue. GetSubscriber later wraps the subscriber in an EventExceptionHandlerAdapter using
 * the last choice made. With no choice, or after ByDefault, the default handler applies; in the
 * one-argument constructor that handler logs the error and shows it in an error form.
 */
using System;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Adaptors;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

#pragma warning disable RECS0130
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification
#pragma warning restore RECS0130
{
    public class OnEventExceptionAdapterFactory<TEvent> : IOnEventExceptionAdapterFactory<TEvent> where TEvent : class, IEvent
    {
        [NotNull]
        private readonly ISubscriberAdaptersComposer<TEvent> adaptersComposer;
        [NotNull]
        private readonly Action<Exception> defaultExceptionHandler;
        /// <summary>
        /// Null means the default handler is used; each choice overwrites this field, so only the
        /// latest one counts.
        /// </summary>
        [CanBeNull]
        private Action<Exception> exceptionHandler;

        public OnEventExceptionAdapterFactory([NotNull] ISubscriberAdaptersComposer<TEvent> adaptersComposer)
            : this(adaptersComposer, exception =>
                                         {
                                             var logger = LogManager.GetLogger("Notification");
                                             // The log line names the event type, so failures from
                                             // different events can be told apart.
                                             logger.Error(string.Format("Ошибка при обработке события {0}: {1}", typeof(TEvent), exception));

                                             ErrorInfoForm.ShowException(exception);
                                         })
        {
        }

        public OnEventExceptionAdapterFactory([NotNull] ISubscriberAdaptersComposer<TEvent> adaptersComposer, [NotNull]Action<Exception> defaultExceptionHandler)
        {
            if (adaptersComposer == null)
                throw new ArgumentNullException("adaptersComposer");
            if (defaultExceptionHandler == null)
                throw new ArgumentNullException("defaultExceptionHandler");
            this.adaptersComposer = adaptersComposer;
            this.defaultExceptionHandler = defaultExceptionHandler;
        }

        [NotNull]
        public ISubscriberAdaptersComposer<TEvent> ByDefault
        {
            get
            {
                exceptionHandler = null;
                return adaptersComposer;
            }
        }

        [NotNull]
        public ISubscriberAdaptersComposer<TEvent> ByHandler([NotNull] Action<Exception> anExceptionHandler)
        {
            if (anExceptionHandler == null)
                throw new ArgumentNullException("anExceptionHandler");
            exceptionHandler = anExceptionHandler;
            return adaptersComposer;
        }

        [NotNull]
        public IEventSubscriber<TEvent> GetSubscriber([NotNull] IEventSubscriber<TEvent> parentEventSubscriber)
        {
            if (parentEventSubscriber == null)
                throw new ArgumentNullException("parentEventSubscriber");
            return new EventExceptionHandlerAdapter<TEvent>(parentEventSubscriber, exceptionHandler ?? defaultExceptionHandler);
        }

        [NotNull]
        public ISubscriberAdaptersComposer<TEvent> Ignore
        {
            get
            {
                // A handler that does nothing, so the subscriber's exceptions are swallowed
                // without logging.
                exceptionHandler = _ => { };
                return adaptersComposer;
            }
        }
    }
}
