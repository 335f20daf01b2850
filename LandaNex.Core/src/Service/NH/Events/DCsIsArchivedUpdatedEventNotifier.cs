/*
 * Reports a change of an IDC entity's IsArchived flag as a DCsIsArchivedUpdatedEvent. The base
 * class detects the change and passes the new flag to CreateEvent.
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
	internal class DCsIsArchivedUpdatedEventNotifier : DCsFieldUpdatedEventNotifier<bool>
	{
		public DCsIsArchivedUpdatedEventNotifier([NotNull] ISubscribersNotifier notificationBus)
			: base(notificationBus, "IsArchived")
		{
		}

		protected override Event<IEnumerable<EventDCDescriptor>> CreateEvent(System.Guid dcId, DCType dcType, bool isArchived, PostUpdateEvent postUpdateEvent)
		{
			// IsRead is read from the same update through a base helper, so the single descriptor
			// carries both flags and not only the one that changed.
			var isRead = GetPropertyValue<bool>(postUpdateEvent, "IsRead");
			return new DCsIsArchivedUpdatedEvent(new[] { new EventDCDescriptor(dcId, dcType, isArchived, isRead) });
		}
	}
}
