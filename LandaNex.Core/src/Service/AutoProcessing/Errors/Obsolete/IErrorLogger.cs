/*
 * Marked obsolete; offers two overloads, one for an exception and one for a plain message, and
 * both accept null.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors.Obsolete
{
    [Obsolete("try to use classes from AutoProcessing.Errors.Loggers")]
    public interface IErrorLogger
    {
        void SaveErrorInfo([CanBeNull] Exception exception);
        void SaveErrorInfo([CanBeNull] string errorMessage);
    }
}
