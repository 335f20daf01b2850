/*
 * Builds a server URI from an account and an INN/KPP provider. Both arguments and the result are
 * non-null.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.UriProviders
{
    public interface IUriWithAccountAndInnKppQueryDataProvider
    {
        [NotNull]
        Uri GetUri([NotNull] IServerAccount account, [NotNull] IInnKppProvider innKppProvider);
    }
}
