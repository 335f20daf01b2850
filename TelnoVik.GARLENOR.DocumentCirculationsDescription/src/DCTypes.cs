/*
 * Central registry of the document circulation kinds, each held as one shared static readonly
 * instance. GetDCType finds a circulation by name: FieldsSelector searches the fields of this
 * class for a value that derives from DCType and whose abstract type name equals the argument, and
 * both conditions must hold. Because the instances live in static fields, the first use of DCTypes
 * constructs all of them in the order the fields are written. Each constructor also builds its own
 * document and transaction catalogues.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription.AccountSuspension;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.BankMessage;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Broadcast;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.ClientsRegistration;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.SentBankMessages;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.SentReports;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.DCSynchronization;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.EgrRequest;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Error;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.GnivcReport;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Information;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Ion;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Letter;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.OrganizationInfo;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.OrganizationsList;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.PackageRequest;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.PackageTransfersLog;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.PFRReport;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.QueryForExcerpt;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Report;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.SubjectDescriptionRequest;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription
{
    public static class DCTypes
    {
        public static DCType GetDCType(string dcTypeName)
        {
            // The result is the object stored in the matching field, cast to DCType. It is
            // therefore the same instance callers reach through the typed fields below, so
            // reference comparison with them holds.
            return (DCType)new FieldsAnalyzer.FieldsSelector().GetFieldValue(typeof(DCTypes), new FieldsAnalyzer.SearchCondition_LogicalAnd(
                new FieldsAnalyzer.SearchCondition_IsDescendantOfType(typeof(DCType)),
                new FieldsAnalyzer.SearchCondition_AbstractTypeNameEquals(dcTypeName)
                ));
        }

        /// <summary>
        /// GetDCType searches these fields, so a new circulation kind needs a static field here
        /// before it can be found by name. The descendant-of-DCType condition rules out fields of
        /// any other type.
        /// </summary>
        public static readonly ReportDCType Report = new ReportDCType();
        public static readonly PfrReportDCType PFRReport = new PfrReportDCType();
        public static readonly QueryForExcerptDCType QueryForExcerpt = new QueryForExcerptDCType();
        public static readonly LetterDCType Letter = new LetterDCType();
        public static readonly AccountSuspensionDCType AccountSuspension = new AccountSuspensionDCType();
        public static readonly PackageTransfersLogDCType PackageTransfersLog = new PackageTransfersLogDCType();
        public static readonly PackageRequestDCType PackageRequest = new PackageRequestDCType();

        public static readonly SubjectDescriptionRequestDCType SubjectDescriptionRequest = new SubjectDescriptionRequestDCType();
        public static readonly ErrorDCType Error = new ErrorDCType();
        public static readonly ClientsRegistrationDCType ClientsRegistration = new ClientsRegistrationDCType();
        public static readonly SentReportsDCType SentReports = new SentReportsDCType();
        public static readonly SentBankMessagesDCType SentBankMessages = new SentBankMessagesDCType();
        /// <summary>
        /// This type is qualified with its namespace, like GnivcLetter at the end. For GnivcLetter
        /// the qualification is required, because no using directive imports that namespace.
        /// </summary>
        public static readonly OrganizationInfo.OrganizationInfoDCType OrganizationInfo = new OrganizationInfo.OrganizationInfoDCType();
        public static readonly OrganizationsListDCType OrganizationsList = new OrganizationsListDCType();

        public static readonly DCSynchronizationDCType DCSynchronization = new DCSynchronizationDCType();
        public static readonly IonDCType Ion = new IonDCType();
        public static readonly InformationDCType Information = new InformationDCType();
        public static readonly GnivcReportDCType GnivcReport = new GnivcReportDCType();
        public static readonly BroadcastDCType Broadcast = new BroadcastDCType();
        public static readonly BankMessageDCType BankMessage = new BankMessageDCType();
        public static readonly EgrRequestDCType EgrRequest = new EgrRequestDCType();
        public static readonly GnivcLetter.GnivcLetterDCType GnivcLetter = new GnivcLetter.GnivcLetterDCType();
    }
}
