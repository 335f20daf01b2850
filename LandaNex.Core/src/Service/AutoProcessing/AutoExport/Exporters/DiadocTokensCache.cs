/*
 * Caches Diadoc authentication tokens by certificate thumbprint and calls Authenticate only when
 * the retriever has nothing stored for that thumbprint.
 */
using Diadoc.Api;

using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Exporters
{
	public class DiadocTokensCache
	{
		public DiadocTokensCache(DiadocApi diadocApi)
		{
			this.diadocApi = diadocApi;
			cachedDataRetriever = new CachedDataRetriever<string, string>(() => false);
		}

		public string GetToken(string certThumbprint)
		{
			return cachedDataRetriever.Get(
				certThumbprint, () => diadocApi.Authenticate(certThumbprint));
		}

		private readonly DiadocApi diadocApi;
		private readonly ICachedDataRetriever<string, string> cachedDataRetriever;
	}
}
