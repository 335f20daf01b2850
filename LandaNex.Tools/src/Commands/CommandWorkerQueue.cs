/*
 * Thread-safe FIFO queue of commands for a worker. Add enqueues under a lock. ExecuteActiveWork
 * dequeues the next command, records it as active, logs its type and description, and runs it
 * between the optional before and after callbacks. Any exception on that path is rethrown as
 * WorkFailException together with the command, which is null if nothing was dequeued. One lock
 * guards both the queue and the active-command field, and PrepareStart and PrepareFinish do
 * nothing.
 */
using System;
using System.Collections.Generic;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools.Worker;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Commands
{
    public class CommandWorkerQueue : IWorkerQueue<ICommand>
    {
        public CommandWorkerQueue()
            : this(new ICommand[0])
        {
        }

        public CommandWorkerQueue(IEnumerable<ICommand> commands)
        {
            Add(commands);
        }

        public void PrepareStart()
        {
        }

        public bool HasItems()
        {
            return Count > 0;
        }

        /// <summary>
        /// The command that ExecuteActiveWork took last, so the running one while it executes;
        /// null before the first.
        /// </summary>
        public ICommand GetActiveWork()
        {
            lock (queueLock)
            {
                return activeCommand;
            }
        }

        public void ExecuteActiveWork(Action<ICommand> before, Action<ICommand, object> after)
        {
            // Declared outside the try so the catch can attach whichever command was taken; it
            // stays null if Dequeue throws on an empty queue.
            ICommand command = null;
            try
            {
                lock (queueLock)
                {
                    // Dequeue and the active assignment share one lock, so GetActiveWork sees the
                    // active command change together with the dequeue.
                    command = commands.Dequeue();
                    activeCommand = command;
                }
                log.Info("[" + command.GetType().FullName + "] " + command.Description);
                if (before != null)
                    before(command);
                command.Execute();
                // The after callback runs only if Execute returned without throwing, and it always
                // receives null as its second argument.
                if (after != null)
                    after(command, null);
            }
            catch (Exception exception)
            {
                // Failures from logging, either callback or Execute all surface as this single
                // exception type, with the original exception passed along with the command.
                throw new WorkFailException<ICommand>(command, exception);
            }
        }

        public void PrepareFinish()
        {
        }

        public void Add(IEnumerable<ICommand> commandsNew)
        {
            // Each item goes through the single-item Add, so a null element throws
            // ArgumentNullException after the earlier items have already been enqueued.
            foreach (var command in commandsNew)
                Add(command);
        }

        public void Add([NotNull] ICommand commandNew)
        {
            if (commandNew == null)
                throw new ArgumentNullException(nameof(commandNew));
            lock (queueLock)
            {
                commands.Enqueue(commandNew);
            }
        }

        /// <summary>
        /// Read under the lock so HasItems gets a consistent count while other threads add or
        /// dequeue.
        /// </summary>
        private int Count
        {
            get
            {
                lock (queueLock)
                {
                    return commands.Count;
                }
            }
        }

        private readonly Queue<ICommand> commands = new Queue<ICommand>();
        private ICommand activeCommand;
        private readonly object queueLock = new object();
        private static readonly ILog log = LogManager.GetLogger("Command");
    }
}
