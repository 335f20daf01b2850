/*
 * Declares a single void check of whether a parsed LandaNexFnsDocument may be sent.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IFormatsFnsDocumentSendingPossibilityChecker
    {
        void Check([NotNull] LandaNexFnsDocument document);
    }
}
