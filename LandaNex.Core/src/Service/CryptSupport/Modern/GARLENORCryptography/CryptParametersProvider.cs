/*
 * Resolves the crypt parameters for a certificate. The detector is asked through a memory cache
 * keyed by thumbprint, and CryptoProGost2012 is used whenever the detector returns null.
 */
using System;

using JetBrains.Annotations;

using LandaNex.Common.Tools.Caching;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.Cryptography.CryptoApi;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.GARLENORCryptography
{
	public class CryptParametersProvider : ICryptParametersProvider
	{
		public CryptParametersProvider([NotNull] ICryptParametersDetector cryptParametersDetector)
		{
			this.cryptParametersDetector = cryptParametersDetector ?? throw new ArgumentNullException(nameof(cryptParametersDetector));
			cache = new MemoryCache<CacheKey, CryptParameters>(nameof(CryptParametersProvider));
		}

		public CryptParameters GetFor(Certificate certificate)
		{
			if (certificate == null)
				throw new ArgumentNullException(nameof(certificate));

			// The key is the thumbprint, so two Certificate objects for the same certificate share
			// one entry. The null fallback is part of the factory, so the value supplied to the
			// cache is never null.
			return cache.GetOrAdd(new CacheKey(certificate), () => cryptParametersDetector.DetectFor(certificate) ?? CryptParameters.CryptoProGost2012);
		}

		private readonly ICryptParametersDetector cryptParametersDetector;
		private readonly IMemoryCache<CacheKey, CryptParameters> cache;

		/// <summary>
		/// Wraps the certificate thumbprint as the cache key value.
		/// </summary>
		private class CacheKey : ICacheKey
		{
			public CacheKey(Certificate certificate)
			{
				Value = certificate.GetThumbprint();
			}

			public string Value { get; }
		}
	}
}
