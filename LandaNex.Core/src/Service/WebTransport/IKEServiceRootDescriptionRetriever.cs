/*
 * Gets the service root description for a server account; the invalidate flag defaults to false.
 */
using KE.API.KEService;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport
{
    public interface IKEServiceRootDescriptionRetriever
    {
        KEServiceRootDescription Get(IServerAccount account, bool invalidate = false);
    }
}
