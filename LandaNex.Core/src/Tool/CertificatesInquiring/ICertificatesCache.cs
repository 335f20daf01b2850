/*
 * Returns certificates for a key, given a function that inquires them; the interface carries the
 * InstanceIsThreadSafe attribute.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using LandaNex.Common.Tools.Attributes;
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.CertificatesInquiring
{
    [InstanceIsThreadSafe]
    public interface ICertificatesCache
    {
        Certificate[] Get(string key, Func<Certificate[]> inquireCertificates);
    }
}
