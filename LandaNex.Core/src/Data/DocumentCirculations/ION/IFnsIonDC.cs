/*
 * Extends the Fns534 circulation contract for ION. It exposes the request document, a settable
 * status, and the positive and negative acceptance results, either of which may be null.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    public interface IFnsIonDC : IFns534DC
    {
        IFnsIonRequestDocument GetRequest();
        FnsIonDCStatus Status { get; set; }
        [CanBeNull]
        AcceptanceResultPositiveDocument AcceptanceResultPositive { get; }
        [CanBeNull]
        AcceptanceResultNegativeDocument AcceptanceResultNegative { get; }
    }
}
