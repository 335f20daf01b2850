/*
 * Analyzes a batch of files and returns their properties in a dictionary keyed by file.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Adding
{
    public interface IFilesAnalyzer
    {
        [NotNull]
        IDictionary<IFile, IFileProperties> Analyze([NotNull] IEnumerable<IFile> files);
    }
}
