/*
 * Holds a stored background task: the full name of its handler type, when it was created and when
 * it may next run, its priority, counters for three kinds of failures and its name/value
 * parameters. A new task is due at once, because its next launch time starts equal to its creation
 * time, and Postpone moves that time forward. Parameters can be replaced wholesale or merged into
 * the existing set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB
{
    public class BackgroundTask
    {
        /// <summary>
        /// Used only for NHibernate loading; it does not create the parameter set.
        /// </summary>
        [OnlyForNHibernate]
        private BackgroundTask()
        {
        }

        public BackgroundTask([NotNull] Type taskHandlerType, int priority = 0)
        {
            if (taskHandlerType == null)
                throw new ArgumentNullException(nameof(taskHandlerType));

            Id = Guid.NewGuid();
            TaskHandlerTypeName = taskHandlerType.FullName;
            // Local time, the same clock that Postpone and the batch query compare against.
            CreationDateTime = DateTime.Now;
            NextLaunchDateTime = CreationDateTime;
            Priority = priority;

            parameters = new HashSet<BackgroundTaskParameter>();
        }

        public void IncrementClientExceptionsCount()
        {
            ClientExceptionsCount++;
        }

        public void IncrementServiceExceptionsCount()
        {
            ServiceExceptionsCount++;
        }

        public void IncrementUnknownExceptionsCount()
        {
            UnknownExceptionsCount++;
        }

        public void Postpone(TimeSpan timeToNextLaunch)
        {
            // Measured from the current moment, not from the old launch time; e.g. Postpone of 5
            // minutes at 10:00 sets 10:05 even if the task was due at 9:00.
            NextLaunchDateTime = DateTime.Now + timeToNextLaunch;
        }

        public void SetParameters(IDictionary<string, string> taskParameters)
        {
            parameters.Clear();
            // Parameter does not override Equals, so UnionWith adds every new object; the cleared
            // set keeps no old entries.
            parameters.UnionWith(taskParameters.Select(pair => new BackgroundTaskParameter(this, pair.Key, pair.Value)));
        }

        public void UpdateParameters(IDictionary<string, string> taskParameters)
        {
            foreach (var parameter in parameters)
            {
                // Example: existing {a=1, b=2} and input {b=3, c=4} give a=1 kept, b set to 3, and
                // c added as a new parameter below.
                var parameterValue = taskParameters.TryGetValue(parameter.ParameterName, out var v) ? v : parameter.ParameterValue;
                parameter.UpdateValue(parameterValue);
                // Removes matched names from the caller's dictionary, so only unmatched pairs
                // remain to be added; the caller sees its dictionary changed.
                taskParameters.Remove(parameter.ParameterName);
            }
            parameters.UnionWith(taskParameters.Select(pair => new BackgroundTaskParameter(this, pair.Key, pair.Value)));
        }

        public Guid Id { get; private set; }
        public string TaskHandlerTypeName { get; private set; }

        public DateTime CreationDateTime { get; private set; }
        public DateTime NextLaunchDateTime { get; private set; }
        public int Priority { get; private set; }

        public int ClientExceptionsCount { get; private set; }
        public int ServiceExceptionsCount { get; private set; }
        public int UnknownExceptionsCount { get; private set; }

        public IEnumerable<BackgroundTaskParameter> Parameters => parameters;

        private readonly ISet<BackgroundTaskParameter> parameters;
    }
}
