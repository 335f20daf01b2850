/*
 * Resolves a directory for error output from a root directory path and a name; only the path and
 * the result are annotated NotNull.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors
{
    /// <summary>
    ///     Предоставляет директорию для ошибок
    /// </summary>
    public interface IErrorDirectoryProvider
    {
        [NotNull]
        Directory Get([NotNull] string rootDirectoryPath, string directoryName);
    }
}
