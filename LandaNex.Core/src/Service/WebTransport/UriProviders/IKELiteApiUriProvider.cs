/*
 * Maps a non-null server name to a non-null Uri.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.UriProviders
{
    public interface IKELiteApiUriProvider
    {
        [NotNull]
        Uri GetUri([NotNull] string serverName);
    }
}
