/*
 * Resolves certificate records from the database through the shared static CertificatesCache, and
 * stores new ones. Lookups by thumbprint or serial number check the cache first. On a miss they
 * fall back to a query that FindCertificateByKey builds on the injected IQueryManager. Adding a
 * certificate looks it up by serial number and saves a new Data.Certificate through the hibernate
 * service only if none exists; either way the result goes into the serial-number cache. The
 * raw-bytes overload keeps a per-instance, MD5-keyed record of content it has already processed,
 * so repeated identical content skips parsing and lookup.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using RoboContainer.Infection;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.MD5;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
	public class CertificateManager : ICertificateManager
	{
		[ContainerConstructor]
		public CertificateManager([NotNull] INHibernateService hibernateService, [NotNull] IQueryManager queryManager)
		{
			if(hibernateService == null)
				throw new ArgumentNullException("hibernateService");
			if(queryManager == null)
				throw new ArgumentNullException("queryManager");
			this.hibernateService = hibernateService;
			this.queryManager = queryManager;
			md5HashProvider = new MD5HashProvider();
			// This content record belongs to one manager instance, unlike CertificatesCache, which
			// is static and shared.
			certificatesContentCache = new Dictionary<MD5Hash, byte[]>();
		}

		public ICertificate FindCertificateByHash(string thumbprint)
		{
			// On a cache miss the lambda queries by thumbprint. A null result is not cached, so an
			// unknown thumbprint is queried again on every call.
			return CertificatesCache.FindCertificateByThumbprint(thumbprint, tp => FindCertificateByThumbprint(queryManager, tp));
		}

		public ICertificate FindCertificateBySerialNumber(string serialNumber)
		{
			return CertificatesCache.FindCertificateBySerialNumber(serialNumber, sn => FindCertificateBySerialNumber(queryManager, sn));
		}

		public ICertificate AddCertificateIfNotExists(Cryptography.Certificate x509Certificate, bool ignoreCachedValue = false)
		{
			if(x509Certificate == null)
				throw new ArgumentNullException("x509Certificate");
			// With ignoreCachedValue the lookup goes straight to the database, so an entry cached
			// earlier cannot stand in for the current row. The cache is still refreshed below with
			// whatever was found.
			var certificate = ignoreCachedValue ? FindCertificateBySerialNumber(queryManager, x509Certificate.SerialNumber) : FindCertificateBySerialNumber(x509Certificate.SerialNumber);
			if(certificate != null)
			{
				CertificatesCache.UpdateCertificateBySerialNumber(certificate.SerialNumber, certificate);
				return certificate;
			}
			// Reached only when no row matches the serial number. The saved entity is then cached,
			// so the next lookup by that serial number skips the query.
			certificate = new LandaNex.Core.Data.Certificate(x509Certificate);
			hibernateService.Save(certificate);
			CertificatesCache.UpdateCertificateBySerialNumber(certificate.SerialNumber, certificate);
			return certificate;
		}

		public void AddCertificateIfNotExists(byte[] x509CertificateContent)
		{
			if(x509CertificateContent == null)
				throw new ArgumentNullException("x509CertificateContent");
			// The MD5 hash serves only as a bucket key. The byte comparison that follows guards
			// against two different contents sharing a hash.
			var contentHash = md5HashProvider.Get(x509CertificateContent);
			byte[] cachedContent;
			if(!certificatesContentCache.TryGetValue(contentHash, out cachedContent) || !EnumerableEqualityComparer.AreEqual(x509CertificateContent, cachedContent))
			{
				AddCertificateIfNotExists(new Cryptography.Certificate(x509CertificateContent));
				// The content is recorded only after the add returns, so if parsing or saving
				// throws, the same content is tried again next time.
				certificatesContentCache[contentHash] = x509CertificateContent;
			}
		}

		[CanBeNull]
		public static Data.Certificate GetOrDefaultCertificateBySerialNumber([CanBeNull] string serialNumber)
		{
			// Opens its own session container from the global container and disposes it after the
			// query, bypassing CertificatesCache entirely.
			using (var sessionContainer = KEContainer.Instance.Get<ISessionContainerFactory>().GetSessionContainer())
				return FindCertificateBySerialNumber(sessionContainer.Get<IQueryManager>(), serialNumber);
		}

		private static ICertificate FindCertificateByThumbprint(IQueryManager queryManager, string thumbprint)
		{
			return FindCertificateByKey(queryManager, thumbprint, LandaNex.Core.Data.Certificate.ThumbprintField, "Сертификатов с отпечатком '{0}' в базе более одного.");
		}

		private static LandaNex.Core.Data.Certificate FindCertificateBySerialNumber(IQueryManager queryManager, string serialNumber)
		{
			return FindCertificateByKey(queryManager, serialNumber, LandaNex.Core.Data.Certificate.SerialNumberField, "Сертификатов с серийным номером '{0}' в базе более одного.");
		}

		private static LandaNex.Core.Data.Certificate FindCertificateByKey(IQueryManager queryManager, string key, Field field, string duplicateMessagePattern)
		{
			// Null or empty keys return null before any query is built.
			if(string.IsNullOrEmpty(key))
				return null;
			var query = new SelectObjectListQuery(typeof(LandaNex.Core.Data.Certificate))
				{
					WhereExpression = DbExpression.FieldExpression(field, SqlOperator.Equal, key),
				};
			// The key is embedded in the message, e.g. key "01AB" gives a message quoting '01AB'.
			// SingleOrDefault receives it for the case where more than one row matches.
			var duplicateMessage = string.Format(duplicateMessagePattern, key);
			return queryManager.SingleOrDefault<LandaNex.Core.Data.Certificate>(query, duplicateMessage);
		}

		private readonly INHibernateService hibernateService;
		private readonly IQueryManager queryManager;
		private readonly IDictionary<MD5Hash, byte[]> certificatesContentCache;
		private readonly IMD5HashProvider md5HashProvider;
	}
}
