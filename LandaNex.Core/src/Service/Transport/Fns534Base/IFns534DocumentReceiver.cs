/*
 * Extern API document receiver specialized to the base FNS 534 circulation type, with no added
 * members.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Fns534Base
{
    public interface IFns534DocumentReceiver : IExternApiDocumentReceiver<IFns534DC>
    {
    }
}
