using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors
{
    /// <summary>
    ///     Генерирует текст для файла с деталями ошибки
    /// </summary>
    public interface IErrorTextGenerator
    {
        /// <summary>
        /// The exception may be null, so the text must still be built from the operation name
        /// alone.
        /// </summary>
        [NotNull]
        string Generate([NotNull] string operationName, [CanBeNull] Exception exception);
    }
}
