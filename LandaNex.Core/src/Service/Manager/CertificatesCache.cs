/*
 * Process-wide certificate cache keyed two ways, by serial number and by thumbprint, held in two
 * independent thread-safe maps. Each lookup fills the map it reads from through a caller-supplied
 * retriever. UpdateCertificateBySerialNumber writes only the serial-number map, so the thumbprint
 * map is filled only by thumbprint lookups.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Caching;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
	[Obsolete("jdoe. Записал варианты решения тут https://wiki.internal.example/pages/viewpage.action?pageId=389891411. Можно найти по названию этого класса")]
	[InstanceIsThreadSafe]
	public static class CertificatesCache
	{
		public static void UpdateCertificateBySerialNumber([NotNull] string serialNumber, [NotNull] ICertificate certificate)
		{
			if (serialNumber == null)
				throw new ArgumentNullException("serialNumber");
			if (certificate == null)
				throw new ArgumentNullException("certificate");

			cacheBySerialNumber.AddOrUpdate(serialNumber, certificate);
		}

		[CanBeNull]
		public static ICertificate FindCertificateBySerialNumber([CanBeNull] string serialNumber, [CanBeNull] Func<string, ICertificate> certificateRetriever)
		{
			return GetCertificateOrDefault(cacheBySerialNumber, serialNumber, certificateRetriever);
		}

		[CanBeNull]
		public static ICertificate FindCertificateByThumbprint([CanBeNull] string thumbprint, [CanBeNull] Func<string, ICertificate> certificateRetriever)
		{
			return GetCertificateOrDefault(cacheByThumbprint, thumbprint, certificateRetriever);
		}

		public static void Clear()
		{
			// After both maps are emptied, entries are reloaded through the retrievers on later
			// lookups.
			cacheBySerialNumber.Clear();
			cacheByThumbprint.Clear();
		}

		/// <summary>
		/// A null or empty key returns null without calling the retriever. On a miss the
		/// retriever's result is stored only when it is non-null, so missing certificates are
		/// looked up again each time. A null retriever makes the call a pure cache read.
		/// </summary>
		private static ICertificate GetCertificateOrDefault(ThreadSafeKeyValueMap<string, ICertificate> cache, string key, Func<string, ICertificate> certificateRetriever)
		{
			if(string.IsNullOrEmpty(key))
				return null;
			ICertificate certificate;
			if (!cache.TryGetValue(key, out certificate))
			{
				if(certificateRetriever != null)
				{
					certificate = certificateRetriever(key);
					if (certificate != null)
						cache.AddOrUpdate(key, certificate);
				}
			}
			return certificate;
		}

		private static readonly ThreadSafeKeyValueMap<string, ICertificate> cacheBySerialNumber = new ThreadSafeKeyValueMap<string, ICertificate>();
		private static readonly ThreadSafeKeyValueMap<string, ICertificate> cacheByThumbprint = new ThreadSafeKeyValueMap<string, ICertificate>();
	}
}
