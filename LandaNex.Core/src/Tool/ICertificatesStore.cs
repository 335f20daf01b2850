/*
 * Queries stored certificates by filter, name, name and serial, validity or thumbprint; every
 * query except GetAll is declared non-null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public interface ICertificatesStore
    {
        Certificate[] GetAll();

        [NotNull]
        Certificate[] Find([NotNull] ICertificateFilter filter);

        [NotNull]
        Certificate[] Find(string name);

        [NotNull]
        Certificate[] FindValid();

        [NotNull]
        Certificate[] Find(string name, string serialNumber);

        [NotNull]
        Certificate GetByThumbprint(string thumbprint);
    }
}
