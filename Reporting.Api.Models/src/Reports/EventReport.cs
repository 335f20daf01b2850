/*
 * Wraps an EventInfo as an Event-type report; instances come only from Create, since the
 * constructor is private. LocalTime is read from the event on each access, so it reports the
 * event's own creation time and follows later changes to LocalEventTime.
 */
using System;

namespace Reporting.Api.Models.Reports
{
    /// <summary>
    /// Модель для описания отчета
    /// </summary>
    public class EventReport : IEventReport
    {
        private EventReport(Info.EventInfo eventInfo)
        {
            if (eventInfo == null)
                throw new ArgumentNullException(nameof(eventInfo));

            EventInfo = eventInfo;
            ReportType = ReportTypes.Event;
        }

        public ReportTypes ReportType { get; }

        public DateTime LocalTime => EventInfo.LocalEventTime;

        public Info.EventInfo EventInfo { get; }

        public static IEventReport Create(Info.EventInfo eventInfo)
        {
            if (eventInfo == null)
                throw new ArgumentNullException(nameof(eventInfo));

            return new EventReport(eventInfo);
        }

        public override string ToString()
        {
            return $"Event report with {EventInfo}";
        }
    }
}
