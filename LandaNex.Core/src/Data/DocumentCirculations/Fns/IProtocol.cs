/*
 * A document that also carries a ProtocolResult status.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns
{
    public interface IProtocol : IDocument
    {
        ProtocolResult Status { get; }
    }
}
