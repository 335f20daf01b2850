/*
 * A persisted record of a pending task for a document circulation. It holds identifiers, a
 * creation time, the time it may next run, and four separate exception counters. A new task is due
 * at once. Postpone moves the next run relative to the current time, and the counters only grow
 * through their increment methods. The private parameterless constructor exists for NHibernate.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DB
{
    public class LandaNexWebEditorTask
    {
        // for NHibernate only
        [OnlyForNHibernate]
        // ReSharper disable once UnusedMember.Local
        private LandaNexWebEditorTask()
        {
        }

        public LandaNexWebEditorTask(Guid eventId, Guid dcId, Guid documentIdInEditor)
        {
            // Each task gets its own fresh Guid, independent of the three ids passed in.
            Id = Guid.NewGuid();
            EventId = eventId;
            DCId = dcId;
            DocumentIdInEditor = documentIdInEditor;
            CreationDateTime = DateTime.Now;
            // The next launch equals the creation time, so a new task already matches the
            // NextLaunchDateTime <= now filter in GetNextTasksBatch.
            NextLaunchDateTime = CreationDateTime;
        }

        public void IncrementTaskDataGettingExceptionsCount()
        {
            // Each counter is changed only by its own increment method and is never reset in this
            // class.
            TaskDataGettingExceptionsCount++;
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
            // The delay counts from now, not from the previous launch time, so Postpone(5 minutes)
            // always yields now plus 5 minutes.
            NextLaunchDateTime = DateTime.Now + timeToNextLaunch;
        }

        public Guid Id { get; private set; }
        public Guid EventId { get; private set; }
        public Guid DCId { get; private set; }
        public Guid DocumentIdInEditor { get; private set; }
        public DateTime CreationDateTime { get; private set; }
        public DateTime NextLaunchDateTime { get; private set; }
        public int TaskDataGettingExceptionsCount { get; private set; }
        public int ClientExceptionsCount { get; private set; }
        public int ServiceExceptionsCount { get; private set; }
        public int UnknownExceptionsCount { get; private set; }
    }
}
