/*
 * Returns a non-null FileStream for a file; since the stream is IDisposable, it needs disposing
 * after use.
 */
using System.IO;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Adding
{
    public interface IReadonlyFileStreamProvider
    {
        [NotNull]
        FileStream Get([NotNull] IFile file);
    }
}
