/*
 * Holds one stored name/value parameter of a background task, linked to it by the task's id taken
 * at creation; the name is required, the value may be null and is the only part that can change
 * later.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB
{
    public sealed class BackgroundTaskParameter
    {
        [OnlyForNHibernate]
        private BackgroundTaskParameter()
        {
        }

        public BackgroundTaskParameter([NotNull] BackgroundTask task, [NotNull] string parameterName, [CanBeNull] string parameterValue)
        {
            if(task == null)
                throw new ArgumentNullException(nameof(task));

            Id = Guid.NewGuid();
            // Copied once in the constructor, as an id rather than a reference to the task.
            TaskId = task.Id;
            ParameterName = parameterName ?? throw new ArgumentNullException(nameof(parameterName));
            ParameterValue = parameterValue;
        }

        public void UpdateValue(string value)
        {
            ParameterValue = value;
        }

        public Guid Id { get; private set; }
        public Guid TaskId { get; private set; }
        public string ParameterName { get; private set; }
        public string ParameterValue { get; private set; }
    }
}
