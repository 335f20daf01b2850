/*
 * Fetches inspection certificates for a subject and admin certificates for an account in two
 * forms: the obsolete Certificate arrays and their ICertificate replacements.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using System;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.CertificatesInquiring
{
    public interface ICertificatesInquirer
    {
        [Obsolete("Use GetInspectionCertificates")]
        Certificate[] GetInspectionCryptographyCertificates(IAccount account, string subjectId);

        [Obsolete("Use GetAdminCertificates")]
        Certificate[] GetAdminCryptographyCertificates(IAccount account);

        /// <summary>
        /// Returns the ICertificate abstraction instead of the concrete Certificate type.
        /// </summary>
        ICertificate[] GetInspectionCertificates(IAccount account, string subjectId);

        ICertificate[] GetAdminCertificates(IAccount account);
    }
}
