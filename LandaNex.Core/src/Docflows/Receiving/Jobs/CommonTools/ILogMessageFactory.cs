/*
 * Composes a log message from a prefix given by the caller plus details of a docflow and an
 * account; all inputs and the result are non-null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.CommonTools
{
    public interface ILogMessageFactory
    {
        [NotNull]
        string Create([NotNull] string messagePrefix, [NotNull] LandaNexDocflow docflow, [NotNull] IAccount account);
    }
}
