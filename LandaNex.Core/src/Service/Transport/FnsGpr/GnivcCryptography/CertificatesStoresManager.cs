/*
 * Searches the default certificate stores for a certificate whose hash matches the given bytes,
 * returning the first match or null.
 */
using System;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.Cryptography.Utilities;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.GnivcCryptography
{
    public class CertificatesStoresManager : ICertificatesStoresManager
    {
        [CanBeNull]
        public Certificate FindCertificateByHash([NotNull] byte[] certificateHash)
        {
            if (certificateHash == null)
                throw new ArgumentNullException("certificateHash");
            // The using block disposes every opened store even when a match returns from inside
            // the loop. Stores are searched in the order GetDefaultStores gives them.
            using (DisposableList<Store> stores = Store.GetDefaultStores())
                foreach (var store in stores)
                {
                    var certificate = Array.Find(
                        store.GetCertificates(),
                        certificateFromStore => EnumerableEqualityComparer.AreEqual(certificateFromStore.Hash, certificateHash));
                    if (certificate != null)
                        return certificate;
                }
            return null;
        }
    }
}
