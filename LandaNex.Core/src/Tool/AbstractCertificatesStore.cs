/*
 * Filters the certificates that a subclass returns from GetAll. Each public lookup builds a filter
 * object and runs it over the full array, so every call re-reads GetAll and returns a new array of
 * matches in GetAll's order.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public abstract class AbstractCertificatesStore : ICertificatesStore
    {
        public abstract Certificate[] GetAll();

        public Certificate[] Find(ICertificateFilter filter)
        {
            return FindInternal(filter).ToArray();
        }

        public Certificate[] Find(string name)
        {
            var nameFilter = new CertificateNameFilter(name);
            return Find(nameFilter);
        }

        public Certificate[] FindValid()
        {
            var validFilter = new CertificateValidFilter();
            return Find(validFilter);
        }

        public Certificate[] Find(string name, string serialNumber)
        {
            var filter = new CertificateSerialNumberFilter(name, serialNumber);
            return Find(filter);
        }

        public Certificate GetByThumbprint(string thumbprint)
        {
            // First throws InvalidOperationException when no certificate has this thumbprint; with
            // several matches, the first in GetAll order is returned.
            return FindInternal(new CertificateThumbprintFilter(thumbprint)).First();
        }

        private IEnumerable<Certificate> FindInternal(ICertificateFilter filter)
        {
            return GetAll().Where(filter.Accept);
        }
    }
}
