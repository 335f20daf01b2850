/*
 * Names the Fns705 transaction types as camelCase string constants, gathered in TransactionNames
 * so matching code compares against one spelling. They fall into three sets: the checking pair,
 * the report with its confirmation and signatures, and the protocol with its confirmation and
 * signature. As consts, the values are compiled into callers.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport
{
    public static class Fns705Constants
    {
        public static class TransactionNames
        {
            public const string ReportForChecking = "reportForChecking";
            public const string ReportProviderProtocol = "reportProviderProtocol";

            public const string Report = "report";
            public const string ReportConfirmation = "reportConfirmation";
            public const string ReportConfirmationOrganizationSignature = "reportConfirmationOrganizationSignature";
            public const string ReportConfirmationSignature = "reportConfirmationSignature";
            public const string ReportSignature = "reportSignature";

            public const string ReportProtocol = "reportProtocol";
            public const string ReportProtocolConfirmation = "reportProtocolConfirmation";
            public const string ReportProtocolSignature = "reportProtocolSignature";
        }
    }
}
