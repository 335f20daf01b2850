using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.UriProviders
{
    /// <summary>
    /// Интерфейс поставщика URL с блоком данных об аккаунте в QueryString
    /// </summary>
    public interface IUriWithAccountQueryDataProvider
    {
        /// <summary>
        /// Takes the account whose data goes into the query string; never returns null.
        /// </summary>
        [NotNull]
        Uri GetUri([NotNull] IServerAccount account);
    }
}
