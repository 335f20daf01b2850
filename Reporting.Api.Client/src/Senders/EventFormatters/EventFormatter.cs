/*
 * Builds a new EventInfo with its path parts and string variables cut to set lengths, instead of
 * editing the given one. Path parts are cut to maxPathStringLength and string-typed variables to
 * maxVariableStringLength. TopicKey, session, user, id and local event time are copied as they
 * are.
 */
using System;
using System.Linq;
using Reporting.Api.Client.Senders;
using Reporting.Api.Models.Info;
using Reporting.Api.Models.Info.Event;

namespace Reporting.Api.Client.Senders.EventFormatters
{
    /// <summary>
    /// Default <see cref="IEventFormatter"/> implementation.
    /// Can be used for changing config variables in handled eventInfo.
    /// </summary>
    public class EventFormatter : IEventFormatter
    {
        private readonly int maxPathStringLength;
        private readonly int maxVariableStringLength;

        /// <summary>
        /// Creates default EventFormatter instance
        /// </summary>
        public EventFormatter(int maxPathStringLength = 250, int maxVariableStringLength = 1000)
        {
            this.maxPathStringLength = maxPathStringLength;
            this.maxVariableStringLength = maxVariableStringLength;
        }

        /// <inheritdoc/>
        public EventInfo Format(EventInfo report)
        {
            if (report == null)
                return null;
            // A null Path gives four empty strings, and null path parts also become empty, because
            // the cutting helper maps both null and empty to an empty string.
            return new EventInfo(
                report.TopicKey,
                new EventPath
                {
                    Action = GetCuttedString(report.Path?.Action, maxPathStringLength),
                    Category = GetCuttedString(report.Path?.Category, maxPathStringLength),
                    Label = GetCuttedString(report.Path?.Label, maxPathStringLength),
                    View = GetCuttedString(report.Path?.View, maxPathStringLength),
                },
                report.Variables.ToDictionary(x => x.Key, x => GetCuttedVariable(x.Value)))
            {
                KeSession = report.KeSession,
                PortalUserId = report.PortalUserId,
                Id = report.Id,
                LocalEventTime = report.LocalEventTime
            };
        }

        private VariableValue GetCuttedVariable(VariableValue value)
        {
            // Null, empty and non-string values pass through as the same objects.
            if (string.IsNullOrEmpty(value?.Value) || value.Type != VariableType.String)
                return value;
            // Relies on VariableValue's explicit conversion from string to wrap the shortened
            // text.
            return (VariableValue)GetCuttedString(value.Value, maxVariableStringLength);
        }

        private static string GetCuttedString(string str, int maxLength)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;
            // With limit 250, a 300-character string keeps its first 250 characters; shorter
            // strings come back whole.
            var length = Math.Min(str.Length, maxLength);
            return str.Substring(0, length);
        }
    }
}
