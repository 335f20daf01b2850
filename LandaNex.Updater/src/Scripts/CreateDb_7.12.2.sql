-- Creates the database at version 7.12.2 (SQL Server Compact dialect; commands separated by lines holding only GO).
--
-- Naming rules:
--  * A persisted class is stored in the table named after it plus "s" (Account -> Accounts), as UpdateQuery does.
--    A class hierarchy shares the table of its topmost class (table per hierarchy): Documents, DCs, JobBases, ...
--    The class name is kept in the discriminator column <TopClass>Type (DocumentType, DCType, JobBaseType, ...).
--    Subjects holds every subject's Id and SubjectId; Providers and the inspections keep their own fields in a table
--    each, joined to it on Id, as the code's SQL shows. Organizations has its own; a subclass of Organization
--    (PFROrganization) has its own table holding the Id of its Organizations row and its own fields.
--    Tables named otherwise by the code's own SQL keep that name: WarrantsDBCache, DocumentContentsFileInfos,
--    DocumentContents, Parameters.
--  * A column is named after the persisted field (NHibernate field access) with its first letter in upper case
--    (title -> Title); a reference to another persisted class is <Field>Id holding that row's Id.
--  * A field declared in a subclass gets the prefix <Subclass>_ where <Subclass> is the class name without the
--    top class name at its end (FnsIonRequestDocument.fileId -> FnsIonRequest_FileId, JobBases: PersistedDCJob_CreateTime).
--    Exception: in DCs the subclasses' fields share unprefixed columns (Status, OrganizationId, InspectionId ...), as
--    the code's SQL reads them. Columns that the code's SQL names otherwise follow, at the end of each table: they
--    carry the short family prefix that SQL uses (Fns_, Ion_, Fss_, Sfr_, Pfr_, Stat_, Letter_, PfrLetter_,
--    FnsProtocol_ ...) or none (Documents.FormName, BeginPeriod ...); mappings point the fields they hold at them.
--  * Every table but Parameters has Id uniqueidentifier as its primary key; all other columns allow NULL.
--  * Types: string nvarchar(4000), byte[] image, Guid uniqueidentifier, bool bit, int and enums int, long bigint,
--    DateTime datetime, decimal numeric(19,5), double float.
--  * The version mark is the DbVersion row of Parameters.

CREATE TABLE Accounts (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	MriCode nvarchar(4000) NULL,
	LatestPackageDateTime datetime NULL,
	LatestPfrPackageDateTime datetime NULL,
	LatestLetterPackageDateTime datetime NULL,
	LatestIonPackageDateTime datetime NULL,
	LatestFnsGprPackageDateTime datetime NULL,
	LatestFnsPackageDateTime datetime NULL,
	LatestIon534PackageDateTime datetime NULL,
	LatestStatPackageDateTime datetime NULL,
	LatestFssPackageDateTime datetime NULL,
	LatestFns534SubmissionPackageDateTime datetime NULL,
	LatestSfrReportPackageDateTime datetime NULL,
	AbonentId uniqueidentifier NULL,
	UserId uniqueidentifier NULL,
	PortalUserId uniqueidentifier NULL,
	HeadOrgId uniqueidentifier NULL,
	Disabled bit NULL,
	Inn nvarchar(4000) NULL,
	CertificateContent image NULL,
	Title nvarchar(4000) NULL,
	ServerName nvarchar(4000) NULL,
	GroupName nvarchar(4000) NULL
)
GO

CREATE TABLE AsyncTasks (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	AccountId uniqueidentifier NULL,
	DCId uniqueidentifier NULL,
	ExternalId nvarchar(4000) NULL,
	TaskLink nvarchar(4000) NULL,
	CreateTime datetime NULL
)
GO

CREATE TABLE BackgroundTaskParameters (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	TaskId uniqueidentifier NULL,
	ParameterName nvarchar(4000) NULL,
	ParameterValue nvarchar(4000) NULL
)
GO

CREATE TABLE BackgroundTasks (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	TaskHandlerTypeName nvarchar(4000) NULL,
	CreationDateTime datetime NULL,
	NextLaunchDateTime datetime NULL,
	Priority int NULL,
	ClientExceptionsCount int NULL,
	ServiceExceptionsCount int NULL,
	UnknownExceptionsCount int NULL
)
GO

CREATE TABLE BadDCInfos (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	IsCritical bit NULL,
	OrgId uniqueidentifier NULL,
	Gfvs nvarchar(4000) NULL,
	LastChangeDateTimeUTC datetime NULL,
	AccountId uniqueidentifier NULL,
	DocumentCirculationId uniqueidentifier NULL,
	PackageInfoTypeMark nvarchar(4000) NULL
)
GO

CREATE TABLE BadTransactionInfos (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	BadTransactionInfoType nvarchar(255) NULL,
	ExceptionData nvarchar(4000) NULL,
	ExceptionMessage nvarchar(4000) NULL,
	ExceptionType nvarchar(4000) NULL,
	AttemptTime datetime NULL,
	HasPairTransaction bit NULL,
	BadDCInfoId uniqueidentifier NULL,
	PackageId uniqueidentifier NULL,
	PackageDateTime datetime NULL,
	TransactionName nvarchar(4000) NULL,
	BadLetterTransactionInfo_LetterDCSubType nvarchar(4000) NULL,
	BadLetterTransactionInfo_CounterPartyId nvarchar(4000) NULL,
	PackageInfoTypeMark nvarchar(4000) NULL
)
GO

CREATE TABLE BadTransactionParams (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	BadTransactionInfoId uniqueidentifier NULL,
	Parameter nvarchar(4000) NULL,
	Value nvarchar(4000) NULL
)
GO

CREATE TABLE Certificates (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	Content image NULL,
	OwnerName nvarchar(4000) NULL,
	SerialNumber nvarchar(4000) NULL,
	ValidFrom datetime NULL,
	ValidTo datetime NULL,
	Thumbprint nvarchar(4000) NULL
)
GO

CREATE TABLE DCMetaInfos (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	Name nvarchar(4000) NULL,
	Value nvarchar(4000) NULL,
	DcId uniqueidentifier NULL
)
GO

CREATE TABLE DCs (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	DCType nvarchar(255) NULL,
	CreateTime datetime NULL,
	CreatorId nvarchar(4000) NULL,
	CheckPassword nvarchar(4000) NULL,
	SendTime datetime NULL,
	LastChangeDateTimeUTC datetime NULL,
	IsRead bit NULL,
	IsArchived bit NULL,
	OrganizationId uniqueidentifier NULL,
	ProviderId uniqueidentifier NULL,
	InspectionId uniqueidentifier NULL,
	TerritorialInspectionId uniqueidentifier NULL,
	Status int NULL,
	CryptographyType nvarchar(4000) NULL,
	Letter_Recipientid uniqueidentifier NULL,
	Letter_Senderid uniqueidentifier NULL,
	Pfr_PeriodOtchFinish datetime NULL,
	Pfr_PeriodOtchStart datetime NULL,
	Fss_FssId nvarchar(4000) NULL,
	Letter_ReceiveTime datetime NULL,
	PfrLetter_Direction nvarchar(4000) NULL,
	Pfr_RegNumber nvarchar(4000) NULL
)
GO

CREATE TABLE DocumentContentHashs (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	DocumentId uniqueidentifier NULL,
	Hash nvarchar(4000) NULL
)
GO

CREATE TABLE DocumentContents (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	Location int NULL,
	Compression int NULL,
	Content image NULL
)
GO

CREATE TABLE DocumentContentsFileInfos (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	Path nvarchar(4000) NULL,
	FileSize bigint NULL,
	FileCreateTime datetime NULL
)
GO

CREATE TABLE DocumentToPrintDriveInformations (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	DocumentId uniqueidentifier NULL,
	ExpirationDateTime datetime NULL
)
GO

CREATE TABLE Documents (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	DocumentType nvarchar(255) NULL,
	Filename nvarchar(4000) NULL,
	ContentType int NULL,
	DCId uniqueidentifier NULL,
	CreateTime datetime NULL,
	ParentDocumentId uniqueidentifier NULL,
	AcceptanceResult2NdflProtocol_Status int NULL,
	Check_Errors int NULL,
	Check_Warnings int NULL,
	Check_ProgramId nvarchar(4000) NULL,
	Check_CheckDateTime datetime NULL,
	Check_ProgramName nvarchar(4000) NULL,
	Check_ProgramVersion nvarchar(4000) NULL,
	Confirmation_SendTime datetime NULL,
	DocumentWithAssignedContentType_ContentType int NULL,
	Fns534Submission_Gfv int NULL,
	Fns534SubmissionAttachment_FormName nvarchar(4000) NULL,
	Fns534SubmissionAttachment_AttachmentType int NULL,
	FnsIonRequest_IfnsCode nvarchar(4000) NULL,
	FnsIonRequest_FileId nvarchar(4000) NULL,
	FnsIonRequest_OrganizationTitle nvarchar(4000) NULL,
	FnsIonRequest_RequestDate datetime NULL,
	FnsIonRequest_Gfv int NULL,
	FnsIonResponse_DocumentType nvarchar(4000) NULL,
	FssReport_Gfv int NULL,
	Letter_Topic nvarchar(4000) NULL,
	Letter_Category nvarchar(4000) NULL,
	Letter_ParentLetterId uniqueidentifier NULL,
	Letter_HasDecryptedContentSent bit NULL,
	LetterAttachment_HasDecryptedContentSent bit NULL,
	PFRAttachment_HasDecryptedContentSent bit NULL,
	PFRBunch_Gfv int NULL,
	PFRBunch_PfrRegistrationNumber nvarchar(4000) NULL,
	PFRBunch_BunchNumber int NULL,
	PFRBunch_Inn nvarchar(4000) NULL,
	PFRBunch_Kpp nvarchar(4000) NULL,
	PFRBunch_OrgName nvarchar(4000) NULL,
	PFRBunch_HasDecryptedContentSent bit NULL,
	PFRBunch_BeginPeriod datetime NULL,
	PFRBunch_EndPeriod datetime NULL,
	PfrLetterAcknowledgement_HasDecryptedContentSent bit NULL,
	PfrLetterAcknowledgement_ReceiveDateTime datetime NULL,
	PfrLetterDescription_HasDecryptedContentSent bit NULL,
	PfrLetterDescription_SendDateTime datetime NULL,
	PFRReportAcknowledgement_HasDecryptedContentSent bit NULL,
	PFRReportAcknowledgement_ReceiveDateTime datetime NULL,
	PFRReportDescription_HasDecryptedContentSent bit NULL,
	PFRReportProtocol_HasDecryptedContentSent bit NULL,
	PFRReportProtocolAppendix_HasDecryptedContentSent bit NULL,
	PFRSendError_HasDecryptedContentSent bit NULL,
	PrintedForm_Status int NULL,
	Report_Gfv int NULL,
	ReportAttachment_AttachmentType int NULL,
	SfrReport_Gfv int NULL,
	SfrReport_Inn nvarchar(4000) NULL,
	SfrReport_Kpp nvarchar(4000) NULL,
	SfrReportAttachment_FormName nvarchar(4000) NULL,
	SfrReportAttachment_AttachmentType int NULL,
	StatReport_Gfv int NULL,
	Warrant_Knd nvarchar(4000) NULL,
	ReceiveDateTime datetime NULL,
	Fns_Inn nvarchar(4000) NULL,
	Fns_Kpp nvarchar(4000) NULL,
	FormName nvarchar(4000) NULL,
	BeginPeriod datetime NULL,
	EndPeriod datetime NULL,
	Fns_PrizVidDok nvarchar(4000) NULL,
	Fns_IfnsCode nvarchar(4000) NULL,
	Fns_Knd nvarchar(4000) NULL,
	Fns_FullName nvarchar(4000) NULL,
	Fss_RegNumber nvarchar(4000) NULL,
	Fss_DopNumber nvarchar(4000) NULL,
	Fss_SubordinateCode nvarchar(4000) NULL,
	Fss_NumCorr nvarchar(4000) NULL,
	Fss_ReportId nvarchar(4000) NULL,
	Ion_ResponseFormat nvarchar(4000) NULL,
	Ion_ServiceId int NULL,
	Ion_ServiceDescription nvarchar(4000) NULL,
	Pfr_CorrectionType nvarchar(4000) NULL,
	Pfr_FormType nvarchar(4000) NULL,
	SendDateTime datetime NULL,
	PfrProtocol_IsAffirmative bit NULL,
	Sfr_RegNumber nvarchar(4000) NULL,
	Sfr_CorrectionType nvarchar(4000) NULL,
	Stat_OKPO nvarchar(4000) NULL,
	Letter_TransactionType nvarchar(4000) NULL,
	FnsProtocol_Status int NULL,
	Fns_ContentLength bigint NULL
)
GO

CREATE TABLE FnsDocumentFilenames (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	DocumentId uniqueidentifier NULL,
	Filename nvarchar(4000) NULL
)
GO

CREATE TABLE Inspections (
	Id uniqueidentifier NOT NULL PRIMARY KEY
)
GO

CREATE TABLE JobBases (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	JobBaseType nvarchar(255) NULL,
	AccountId uniqueidentifier NULL,
	JobType int NULL,
	IsAutomatic bit NULL,
	State int NULL,
	BatchFnsCheckReportAsyncJob_SubJobsCount int NULL,
	BatchFnsSendReportJob_SubJobsCount int NULL,
	BatchRequestFnsCheckResultJob_SubJobsCount int NULL,
	PersistedDCJob_CurrentJobRemoved bit NULL,
	PersistedDCJob_CreateTime datetime NULL,
	PersistedDCJob_DcId uniqueidentifier NULL,
	PersistedDCJob_DocumentId uniqueidentifier NULL,
	RequestPrintedFormJob_PrintedFormName nvarchar(4000) NULL
)
GO

CREATE TABLE JobParams (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	JobId uniqueidentifier NULL,
	Parameter nvarchar(4000) NULL,
	Value nvarchar(4000) NULL
)
GO

CREATE TABLE LandaNexWebEditorTasks (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	EventId uniqueidentifier NULL,
	DCId uniqueidentifier NULL,
	DocumentIdInEditor uniqueidentifier NULL,
	CreationDateTime datetime NULL,
	NextLaunchDateTime datetime NULL,
	TaskDataGettingExceptionsCount int NULL,
	ClientExceptionsCount int NULL,
	ServiceExceptionsCount int NULL,
	UnknownExceptionsCount int NULL
)
GO

CREATE TABLE LetterContacts (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	ContactId nvarchar(4000) NULL,
	Title nvarchar(4000) NULL,
	Capability int NULL,
	Enabled bit NULL,
	InAddressBook bit NULL
)
GO

CREATE TABLE Organizations (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	AccountId uniqueidentifier NULL,
	FssRegNumber nvarchar(4000) NULL,
	Okpo nvarchar(4000) NULL,
	StatInspection nvarchar(4000) NULL,
	OrganizationId uniqueidentifier NULL,
	InnKppInnFl nvarchar(4000) NULL,
	FssCertificateSN nvarchar(4000) NULL,
	SignCertificateSN nvarchar(4000) NULL,
	SfrCertificateSN nvarchar(4000) NULL,
	Inn nvarchar(4000) NULL,
	Kpp nvarchar(4000) NULL,
	Title nvarchar(4000) NULL
)
GO

CREATE TABLE PFRInspections (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	Title nvarchar(4000) NULL
)
GO

CREATE TABLE PFROrganizations (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	WhyNeedsRegistration nvarchar(4000) NULL,
	RegNumbersCSV nvarchar(4000) NULL,
	UpfrCode nvarchar(4000) NULL,
	AgreementNumber nvarchar(4000) NULL,
	AgreementDateTime datetime NULL,
	NeedsRegistration bit NULL,
	ChiefCertificateSN nvarchar(4000) NULL
)
GO

CREATE TABLE Parameters (
	ParamName nvarchar(255) NULL,
	ParamValue nvarchar(4000) NULL
)
GO

CREATE TABLE PrintedFormOrders (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	Status int NULL,
	TaskId uniqueidentifier NULL,
	AccountId uniqueidentifier NULL,
	DCId uniqueidentifier NULL,
	ParentDocumentId uniqueidentifier NULL,
	CreationTime datetime NULL
)
GO

CREATE TABLE Providers (
	Id uniqueidentifier NOT NULL PRIMARY KEY
)
GO

CREATE TABLE ReceivedPackages (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	DCId uniqueidentifier NULL
)
GO

CREATE TABLE ReportContentPreviews (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	Preview nvarchar(4000) NULL
)
GO

CREATE TABLE SfrInspections (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	Title nvarchar(4000) NULL
)
GO

CREATE TABLE SfrSectionInfos (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	Gfv int NULL,
	FormName nvarchar(4000) NULL,
	DocumentId uniqueidentifier NULL
)
GO

CREATE TABLE SfrSubsectionInfos (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	CorrectionType nvarchar(4000) NULL,
	CorrectionNumber nvarchar(4000) NULL,
	PeriodBegin datetime NULL,
	PeriodEnd datetime NULL,
	CorrectionPeriodBegin datetime NULL,
	CorrectionPeriodEnd datetime NULL,
	SectionInfoId uniqueidentifier NULL
)
GO

CREATE TABLE Signatures (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	DocumentId uniqueidentifier NULL,
	CertificateId uniqueidentifier NULL,
	SignatureTypeName nvarchar(4000) NULL
)
GO

CREATE TABLE StatInspections (
	Id uniqueidentifier NOT NULL PRIMARY KEY
)
GO

CREATE TABLE Subjects (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	SubjectId nvarchar(4000) NULL
)
GO

CREATE TABLE UserPermissions (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	AccountId uniqueidentifier NULL,
	Name nvarchar(4000) NULL
)
GO

CREATE TABLE WarrantsDBCache (
	Id uniqueidentifier NOT NULL PRIMARY KEY,
	OrganizationId uniqueidentifier NULL,
	WarrantContent image NULL,
	AccountId uniqueidentifier NULL,
	Inn nvarchar(4000) NULL,
	Kpp nvarchar(4000) NULL,
	NeedWarrantFlag bit NULL
)
GO

CREATE INDEX IX_Documents_DCId ON Documents (DCId)
GO

CREATE INDEX IX_Documents_Fns_Knd ON Documents (Fns_Knd)
GO

INSERT INTO Parameters (ParamName, ParamValue) VALUES ('DbVersion', '7.12.2')
GO
