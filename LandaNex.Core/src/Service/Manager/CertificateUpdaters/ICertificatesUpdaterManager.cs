/*
 * Declares a batch call that takes an array of accounts and returns one list of
 * updated-certificate records.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.CertificateUpdaters
{
    public interface ICertificatesUpdaterManager
    {
        IList<IUpdatedCertificateInfo> UpdateCertificates(IAccount[] accounts);
    }
}
