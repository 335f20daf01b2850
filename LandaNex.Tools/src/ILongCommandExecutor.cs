/*
 * Runs one result-producing command and reports the outcome through exactly one of the
 * ErrorOccured, Completed or Cancelled events; Cancel requests a stop and IsBusy shows whether a
 * run is in progress.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Commands;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public interface ILongCommandExecutor<TResult>
    {
        event Action<Exception> ErrorOccured;
        event Action<TResult> Completed;
        event Action Cancelled;

        void Run(ICommandWithResult<TResult> command);

        void Cancel();

        bool IsBusy { get; }
    }
}
