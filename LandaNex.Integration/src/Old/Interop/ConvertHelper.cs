/*
 * Gathers one-line converters that wrap core objects in their COM adapters; the adapters pass them
 * to Select, directly or in lambdas. Each forwards to the matching adapter's Create, so null in
 * gives null out. All but MNSReportDCConvert return object, which suits untyped members such as
 * ICollection and IEnumerable that scripts enumerate.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Integration.Data;
using TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Integration.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop
{
    internal class ConvertHelper
    {
        public static _MNSReportDC MNSReportDCConvert(MNSReportDC obj)
        {
            return MNSReportDCCOMAdapter.Create(obj);
        }

        public static object AccountConvert(IAccount obj)
        {
            return AccountCOMAdapter.Create(obj);
        }

        public static object SubjectConvert(ISubject obj)
        {
            return SubjectCOMAdapter.Create(obj);
        }

        public static object BadDCInfoConvert(BadDCInfo obj)
        {
            return BadDCInfoCOMAdapter.Create(obj);
        }

        public static object BadTransactionInfoConvert(IBadTransactionInfo obj)
        {
            return BadTransactionInfoCOMAdapter.Create(obj);
        }

        public static object JobConvert(IJob obj)
        {
            return JobCOMAdapter.Create(obj);
        }

        public static object SignatureConvert(ISignature obj)
        {
            // Fully qualified to name the SignatureCOMAdapter in the Integration.Data namespace.
            return LandaNex.Integration.Data.SignatureCOMAdapter.Create(obj);
        }
    }
}
