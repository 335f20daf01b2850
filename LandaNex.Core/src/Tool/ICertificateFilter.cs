/*
 * A predicate over certificates that ICertificatesStore.Find uses to select matches.
 */
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public interface ICertificateFilter
    {
        bool Accept(Certificate certificate);
    }
}
