/*
 * Declares saving signing certificates for an account. One call saves a single certificate under
 * an organization's internal id, and SaveSafely takes a batch of id-certificate pairs.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface ISignCertificateSaver
    {
        void SaveSafely(IEnumerable<KeyValuePair<Guid, Certificate>> certificates, IAccount account);
        void Save(Guid orgInternalId, Certificate certificate, IAccount account);
    }
}
