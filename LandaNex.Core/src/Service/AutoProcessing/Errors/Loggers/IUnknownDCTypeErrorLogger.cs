/*
 * Takes the same parameters as the general IErrorLogger: an inbox path, any document circulation,
 * an operation name and an optional exception.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors.Loggers
{
    using TelnoVik.GARLENOR.LandaNex.Core.Data;

    public interface IUnknownDCTypeErrorLogger
    {
        void Log([NotNull] string inboxDirectoryPath, [NotNull] IDC dc, [NotNull] string operationName, [CanBeNull] Exception exception);
    }
}
