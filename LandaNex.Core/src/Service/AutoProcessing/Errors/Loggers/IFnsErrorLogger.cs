/*
 * Mirrors the general error logger's parameters, but takes a Fns534 report circulation; the
 * exception argument may be null.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors.Loggers
{
    public interface IFnsErrorLogger
    {
        /// <summary>
        ///     Пишет информацию об ошибке в файл
        /// </summary>
        void Log([NotNull] string inboxDirectoryPath, [NotNull] IFns534ReportDC dc, [NotNull] string operationName, [CanBeNull] Exception exception);
    }
}
