/*
 * Collects the constants for the ION DCType: document type names, integer service ids and a single
 * response transaction type.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ION
{
    public static class FnsIonConstants
    {
        public const string DCType = "ION";

        public class DocumentTypes
        {
            public const string Request = "request";
            public const string Rejection = "rejection";
            public const string StateReport = "stateReport";
            public const string OperationsList = "operationsList";

            public const string ReceivedReportsList = "receivedReportsList";
            public const string ReviseReport = "reviseReport";
            public const string ObligationsDischargeReport = "obligationsDischargeReport";
        }

        public static class ServiceIDs
        {
            /// <summary>
            /// The ids are consecutive integers from 1 to 5, held as plain ints rather than an
            /// enum.
            /// </summary>
            public const int IU_SPKR = 1;
            public const int IU_VO = 2;
            public const int IU_PN = 3;
            public const int IU_AKTSV = 4;
            public const int IU_SPISOB = 5;
        }

        public static class TransactionTypes
        {
            public const string Response = "response";
        }
    }
}
