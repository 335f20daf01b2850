/*
 * Supplies the AbstractCertificatesStore base with certificates read from a Store opened with
 * location "user" and name "my". Each GetAll call asks that store anew.
 */
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public class CertificatesStore : AbstractCertificatesStore
	{
		#region .ctor

		public CertificatesStore()
			: this("user", "my")
		{
		}

		private CertificatesStore(string storeLocation, string storeName)
		{
			store = new Store(storeLocation, storeName);
		}

		#endregion

		public override Certificate[] GetAll()
		{
			return store.GetCertificates();
		}

		private readonly Store store;
	}
}
