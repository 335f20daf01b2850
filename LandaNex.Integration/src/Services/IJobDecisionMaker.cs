using System;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services
{
    /// <summary>
    /// Интерфейс для описания объектов, которые используются
    /// для принятия решения после того, как возникла ошибка в одном из заданий очереди
    /// </summary>
    [ComVisible(false)]
    public interface IJobDecisionMaker
    {
        /// <summary>
        /// Receives the failed job and its error, and returns the decision as a non-null string.
        /// </summary>
        [NotNull]
        string MakeDecision([NotNull] IJobDescriptor failedJob, [NotNull] Exception error);
    }
}
