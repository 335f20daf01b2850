using JetBrains.Annotations;
using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors
{
    /// <summary>
    ///     Записывает текст файла об ошибке
    /// </summary>
    public interface IErrorWriter
    {
        /// <summary>
        /// The content may be null; implementations must accept that.
        /// </summary>
        void WriteToFile([NotNull] Directory errorFileDirectory, [CanBeNull] string content);
    }
}
