/*
 * Abstract base for tasks. It stores a description text that must not be null and leaves
 * execution, relevance and equality to subclasses.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing
{
    internal abstract class TaskBase : ITask
    {
        /// <summary>
        /// With no description, Text starts as an empty string rather than null.
        /// </summary>
        protected TaskBase()
            : this(String.Empty)
        {
        }

        /// <summary>
        /// Subclasses may replace Text later through its protected setter.
        /// </summary>
        protected TaskBase([NotNull] string description)
        {
            if (description == null)
                throw new ArgumentNullException("description");
            Text = description;
        }

        public string Text { get; protected set; }

        public abstract void Execute();

        public abstract bool IsActual { get; }

        public abstract bool Equals(ITask other);
    }
}
