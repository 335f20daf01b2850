/*
 * Contract for reporting a single exception. The interface is marked obsolete, so any use draws a
 * compiler warning.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Core.Commands
{
    [Obsolete("Вместо этого интерфейса нужно использовать собственный аналог. Оставлено ради совместимости со старыми версиями Channel")]
    public interface IErrorLogger
    {
        void LogError([NotNull] Exception exception);
    }
}
