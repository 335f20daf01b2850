/*
 * Executable unit with display text and an IsActual flag, comparable through IEquatable.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing
{
    public interface ITask : IEquatable<ITask>
    {
        void Execute();
        string Text { get; }
        bool IsActual { get; }
    }
}
