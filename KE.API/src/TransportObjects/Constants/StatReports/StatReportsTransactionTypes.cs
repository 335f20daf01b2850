/*
 * Holds the URN strings that identify stat report transaction types: report and receipt
 * identifiers, one protocol set, and a v2 protocol set that adds precise and reject variants.
 */
namespace KE.API.TransportObjects.Constants.StatReports
{
    /// <summary>
    /// These are const fields, so referencing assemblies compile the literal values in, and
    /// changing a string means rebuilding every consumer.
    /// </summary>
    public static class StatReportsTransactionTypes
    {
        public const string Report = "urn:transaction:statreport-report";
        public const string ReportReceipt = "urn:transaction:statreport-receipt-report-cu";
        public const string ProtocolPositive = "urn:transaction:statreport-protocol-positive";
        public const string ProtocolNegative = "urn:transaction:statreport-protocol-negative";
        public const string ProtocolReceipt = "urn:transaction:statreport-protocol-receipt";
        public const string ProtocolV2Positive = "urn:transaction:statreport-protocol-v2-positive";
        public const string ProtocolV2Negative = "urn:transaction:statreport-protocol-v2-negative";
        public const string ProtocolV2Precise = "urn:transaction:statreport-protocol-v2-precise";
        public const string ProtocolV2Receipt = "urn:transaction:statreport-protocol-v2-receipt";
        public const string ProtocolV2Reject = "urn:transaction:statreport-protocol-v2-reject";
    }
}
