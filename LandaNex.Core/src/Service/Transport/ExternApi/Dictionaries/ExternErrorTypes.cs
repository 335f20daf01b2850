/*
 * Holds error type identifiers as string constants, each built by joining a URN prefix to a path
 * of segments. Every value is a compile-time constant, so it can serve as a switch case label or
 * an attribute argument. It is also copied into each assembly that references it at build time, so
 * a changed value takes effect there only after a rebuild. Most specific codes continue a general
 * code after a colon: Token is "urn:error:token" and TokenExpired is "urn:error:token:expired", so
 * the two share a prefix.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries
{
    public static class ExternErrorTypes
    {
        /// <summary>
        /// Shared root of every value in this class; for example, System becomes
        /// "urn:error:system".
        /// </summary>
        private const string UrnPrefix = "urn:error:";
        /// <summary>
        /// Flat codes: each one is the root plus a whole path, with colons inside the path marking
        /// sub-levels. For example, DocflowContentResolve is "urn:error:docflow:content:resolve", a
        /// child of DocflowContent.
        /// </summary>
        public const string System = UrnPrefix + "system";
        public const string Organization = UrnPrefix + "organization";
        public const string ControllingUnit = UrnPrefix + "cu";
        public const string Auth = UrnPrefix + "auth";
        public const string DocflowContent = UrnPrefix + "docflow:content";
        public const string DocflowContentResolve = UrnPrefix + "docflow:content:resolve";
        public const string Format = UrnPrefix + "format";
        public const string FormatResolve = UrnPrefix + "format:resolve";
        public const string FormatXml = UrnPrefix + "format:xml";
        public const string FormatJson = UrnPrefix + "format:json";
        public const string DocflowDocumentFormat = UrnPrefix + "docflow:document-format";
        public const string DocflowValidation = UrnPrefix + "docflow:validation";
        public const string Token = UrnPrefix + "token";
        public const string TokenExpired = UrnPrefix + "token:expired";
        public const string TokenDenied = UrnPrefix + "token:denied";
        public const string DocflowContentNotFound = UrnPrefix + "docflow:content:not-found";
        public const string DocflowContentForbidden = UrnPrefix + "docflow:content:forbidden";
        public const string DocflowAlreadyExists = UrnPrefix + "docflow:already-exists";
        public const string Permission = UrnPrefix + "permission";
        public const string PermissionDenied = UrnPrefix + "permission:denied";
        public const string Certificate = UrnPrefix + "certificate";
        public const string CertificateValidation = UrnPrefix + "certificate:validation";
        public const string CertificateCheck= UrnPrefix + "certificate-check";
        public const string Account = UrnPrefix + "account";
        public const string AccountDenied = UrnPrefix + "account:denied";
        public const string Application = UrnPrefix + "appllication";
        public const string ApplicationUnknown = UrnPrefix + "application:unknown";
        public const string Transaction = UrnPrefix + "transaction";
        public const string TransactionNotFound = UrnPrefix + "transaction:not-found";

        /// <summary>
        /// Private, so it is used only to build the constants below. Because it ends in a colon,
        /// each member appends only its last segment: OrganizationNotFound is "urn:error:" +
        /// "organization:" + "not-found" = "urn:error:organization:not-found", a child of
        /// Organization.
        /// </summary>
        private const string UrnOrganizationPrefix = UrnPrefix + "organization:";
        public const string OrganizationNotFound = UrnOrganizationPrefix + "not-found";
        public const string OrganizationPayerNotFound = UrnOrganizationPrefix + "payer-not-found";
        public const string OrganizationSenderNotFound = UrnOrganizationPrefix + "sender-not-found";
        public const string OrganizationLocked = UrnOrganizationPrefix + "locked";
        public const string OrganizationPayerLocked = UrnOrganizationPrefix + "payer-locked";
        public const string OrganizationSenderLocked = UrnOrganizationPrefix + "sender-locked";
        public const string OrganizationRequisites = UrnOrganizationPrefix + "requisites";

        /// <summary>
        /// Uses the same "cu" segment as ControllingUnit, so ControllingUnitDisabled is
        /// "urn:error:cu:disabled".
        /// </summary>
        private const string UrnControllingUnitPrefix = UrnPrefix + "cu:";
        public const string ControllingUnitNotFound = UrnControllingUnitPrefix + "not-found";
        public const string ControllingUnitNotActive = UrnControllingUnitPrefix + "not-active";
        public const string ControllingUnitDisabled = UrnControllingUnitPrefix + "disabled";

        /// <summary>
        /// Extends DocflowValidation by a colon, so every code below is its child. For example,
        /// DocflowValidationSaveOnlyFlagMismatch is
        /// "urn:error:docflow:validation:save-only-flag-mismatch". Several member names carry words
        /// such as Invalid that their values do not, so match codes by value, not by name.
        /// </summary>
        private const string UrnDocflowValidationPrefix = UrnPrefix + "docflow:validation:";
        public const string DocflowValidationNonUniqueId = UrnDocflowValidationPrefix + "not-unique-id";
        public const string DocflowValidationSignatureWithNoDocument = UrnDocflowValidationPrefix + "signature-with-no-document";
        public const string DocflowValidationInvalidDocument = UrnDocflowValidationPrefix + "invalid-document";
        public const string DocflowValidationInvalidSignatureType = UrnDocflowValidationPrefix + "invalid-signature-type";
        public const string DocflowValidationNotSignedDocument = UrnDocflowValidationPrefix + "not-signed-document";
        public const string DocflowValidationInvalidDocumentAttributes = UrnDocflowValidationPrefix + "invalid-document-attributes";
        public const string DocflowValidationInvalidNotEnoughtDocuments = UrnDocflowValidationPrefix + "not-enought-documents";
        public const string DocflowValidationInvalidTooManyDocuments = UrnDocflowValidationPrefix + "too-many-documents";
        public const string DocflowValidationInvalidTransactionNotAllowed = UrnDocflowValidationPrefix + "transaction-not-allowed";
        public const string DocflowValidationInvalidTransactionExcess = UrnDocflowValidationPrefix + "transaction-excess";
        public const string DocflowValidationInvalidTransactionNotUniqueId = UrnDocflowValidationPrefix + "transaction-not-unique-id";
        public const string DocflowValidationNotAllowedTransaction = UrnDocflowValidationPrefix + "not-allowed-transaction";
        public const string DocflowValidationSaveOnlyFlagMismatch = UrnDocflowValidationPrefix + "save-only-flag-mismatch";

        /// <summary>
        /// These are children of Auth, so AuthExpired is "urn:error:auth:expired". They are
        /// separate from TokenExpired and TokenDenied, which sit under "urn:error:token".
        /// </summary>
        private const string UrnAuthPrefix = UrnPrefix + "auth:";
        public const string AuthExpired = UrnAuthPrefix + "expired";
        public const string AuthDenied = UrnAuthPrefix + "denied";
        public const string AuthMalformed = UrnAuthPrefix + "malformed";

        /// <summary>
        /// Nested class, referenced as ExternErrorTypes.Docflow.NotFound. Urn has no trailing
        /// colon, so NotFound adds ":not-found" itself, giving "urn:error:docflow:not-found".
        /// </summary>
        public static class Docflow
        {
            public const string Urn = UrnPrefix + "docflow";
            public const string NotFound = Urn + ":not-found";
        }

        /// <summary>
        /// Its own "check:" segment, which no top-level constant uses; WarrantNotFound is
        /// "urn:error:check:warrant-not-found".
        /// </summary>
        public static class Check
        {
            private const string CheckPrefix = UrnPrefix + "check:";
            public const string WarrantNotFound = CheckPrefix + "warrant-not-found";
            public const string WarrantNeedNotRecognized = CheckPrefix + "warrant-need-not-recognized";
        }
    }
}
