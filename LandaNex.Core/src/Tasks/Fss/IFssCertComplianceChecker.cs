/*
 * Checks an IFssReportDocument against a Certificate and returns the outcome as a
 * CheckFssKopfProtocol.
 */
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CheckFss.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fss
{
    public interface IFssCertComplianceChecker
    {
        CheckFssKopfProtocol Check(IFssReportDocument report, Certificate certificate);
    }
}
