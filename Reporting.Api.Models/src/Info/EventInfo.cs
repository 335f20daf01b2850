/*
 * Describes one reported event: a topic key, a four-part path, optional typed variables and a user
 * session. The public constructors assign a new random Id and the current UTC time, so two events
 * built from the same arguments still differ in Id and usually in time.
 */
using System;
using System.Collections.Generic;
using Reporting.Api.Models.Info.Event;

namespace Reporting.Api.Models.Info
{
    /// <summary>
    /// Модель для картрирования события
    /// </summary>
    public class EventInfo
    {
        /// <summary>
        /// Builds the EventPath from the four strings and leaves all checks to the other
        /// constructor, so a null category or action still throws there.
        /// </summary>
        public EventInfo(string topicKey, string view, string category, string action, string label, IDictionary<string, VariableValue> variables = null)
            : this(topicKey, new EventPath {Action = action, Category = category, Label = label, View = view}, variables)
        {}

        public EventInfo(string topicKey, EventPath eventPath, IDictionary<string, VariableValue> variables = null)
        {
            // Only topicKey, the path, Category and Action are required; View and Label may be
            // null. nameof(eventPath.Category) yields just "Category" as the parameter name.
            if (topicKey == null)
                throw new ArgumentNullException(nameof(topicKey));
            if (eventPath == null)
                throw new ArgumentNullException(nameof(eventPath));
            if (eventPath.Category == null)
                throw new ArgumentNullException(nameof(eventPath.Category));
            if (eventPath.Action == null)
                throw new ArgumentNullException(nameof(eventPath.Action));

            Id = Guid.NewGuid();
            TopicKey = topicKey;
            LocalEventTime = DateTime.UtcNow;
            Path = eventPath;
            // The caller's dictionary reference is stored, so the caller's later changes show up
            // here; null becomes a new empty dictionary.
            Variables = variables ?? new Dictionary<string, VariableValue>();
        }

        /// <summary>
        /// Sets nothing: Id is Guid.Empty and Path and Variables are null until assigned.
        /// </summary>
        protected EventInfo()
        {
        }

        /// <summary>
        /// Идентификатор события
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Ключ для группировки отчетов
        /// Например: client-sober либо exambd 
        /// </summary>
        public string TopicKey { get; set; }

        /// <summary>
        /// Время отправки события с машины отправляющей
        /// </summary>
        public DateTime LocalEventTime { get; set; }

        public EventPath Path { get; set; }

        /// <summary>
        /// Neither public constructor sets this or KeSession; they stay Guid.Empty and null unless
        /// assigned.
        /// </summary>
        public Guid PortalUserId { get; set; }

        public IDictionary<string, VariableValue> Variables { get; set; }

        /// <summary>
        /// Сессия пользователя абону-центра
        /// </summary>
        public KESessionInfo KeSession { get; set; }

        public override string ToString()
        {
            return $"guid {Id}";
        }
    }
}
