/*
 * Creates an ITask from a file and an optional warrant file, which may be null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing
{
    public interface IAutoLoadTaskFactory
    {
        ITask Create(IFile file, [CanBeNull] IFile warrantFile);
    }
}
