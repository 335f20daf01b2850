/*
 * Declares a logger that writes details of an operation on a document circulation to a file under
 * an inbox directory; the exception is annotated CanBeNull, so a call may carry only the operation
 * name.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors.Loggers
{
    using TelnoVik.GARLENOR.LandaNex.Core.Data;

    public interface IErrorLogger
    {
        /// <summary>
        ///     Пишет информацию об ошибке в файл
        /// </summary>
        void Log([NotNull] string inboxDirectoryPath, [NotNull] IDC dc, [NotNull] string operationName, [CanBeNull] Exception exception);
    }
}
