/*
 * Reports a change of an IDC entity's IsRead flag as a DCsIsReadUpdatedEvent. The base class
 * detects the change and passes the new flag to CreateEvent.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using LandaNex.Common.Tools.Attributes;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using NHibernate.Event;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Events
{
	[InstanceIsThreadSafe]
	internal class DCsIsReadUpdatedEventNotifier : DCsFieldUpdatedEventNotifier<bool>
	{
		public DCsIsReadUpdatedEventNotifier([NotNull] ISubscribersNotifier notificationBus) : base(notificationBus, "IsRead")
		{
		}

		protected override Event<IEnumerable<EventDCDescriptor>> CreateEvent(System.Guid dcId, DCType dcType, bool isRead, PostUpdateEvent postUpdateEvent)
		{
			// IsArchived is read from the same update, so the one descriptor holds both flags;
			// only IsRead is known to have changed.
			var isArchived = GetPropertyValue<bool>(postUpdateEvent, "IsArchived");
			return new DCsIsReadUpdatedEvent(new[] { new EventDCDescriptor(dcId, dcType, isArchived, isRead) });
		}
	}
}
