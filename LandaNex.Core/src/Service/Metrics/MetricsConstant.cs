/*
 * Holds only names for metrics events, with no logic. Enums name an event's topic, category,
 * action, label and view. String constants, grouped in nested static classes, name the variable
 * keys attached to events, and most of those classes share a name with a Category member. Because
 * the keys are plain strings, the string value is what identifies a key, not the C# identifier.
 * Several strings differ from their identifiers in case or spelling, so a key must always be taken
 * from its constant and never retyped.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics
{
    /// <summary>
    /// События, которые необходимы для сбора статистической информации
    /// Нотация: 
    ///             NameAction+/*название контола*/+Название объекта (NameAction:Value1).NameControl:Value2.ObjectName:Value3
    ///    Представлены константами и строками, где:
    ///             Action - действие, которое необходимо отследить(открытие формы, отправка запросов на сервер, парсинг и т.п)
    ///             ControlName - название ключа(кнопка, чекбокс, лэйбл, текст, картинка и т.п)
    ///             ObjectName - название самого значения(например кнопка открытия формы сертификатов формы организации, ссылка на открытие страницы и т.п.)
    ///             Value - значение события
    ///  Примеры:
    ///            AddClick(View:View.EditOrganizationWindow).Control:Organization.ObjectName:Warrant
    ///            AddClick(View:View.EditOrganizationWindow).Control:CertificateGroupBox.ObjectName:SettingButton.ValueName:FNS
    ///            SendServerRequest(transportType:FNS, requestTye:News)
    /// </summary>
    public static class MetricsConstant
    {
        /// <summary>
        /// Has four topics, and System is 0, which is also what default(Topic) yields. As with
        /// every enum here, members take the implicit values 0, 1, 2 and so on in declaration
        /// order. Inserting or reordering members therefore shifts the numbers of every member
        /// after the change, wherever numeric values rather than names are stored or compared.
        /// </summary>
        public enum Topic
        {
            System,
            Statistics,
            User,
            UI
        }

        /// <summary>
        /// Nests the enums that together describe one event: its category, the action taken, a
        /// label refining it, and the view it relates to, as the notation above shows.
        /// </summary>
        public static class Event
        {
            /// <summary>
            /// Основные типы событий, пришедшие из Edi:Match
            /// </summary>
            public enum Category
            {
                /// <summary>
                /// DcCountStatistics is 0, so a Category that is never set reads as
                /// DcCountStatistics. Unlike Action and Label, Category has no None member.
                /// </summary>
                DcCountStatistics,
                DatabaseStatistics,
                ApplicationStatistics,
                MachineStatistics,
                UserStatistics,
                SettingsStatistics,
                BackgroundTasksStatistics,
                LandaNexWebEditorTasksStatistics,
                LicenceStatistics,
                /// <summary>
                /// Category.DC (9) and Variable.DC, the key class, match only by name; nothing in
                /// this code links a category to its key class.
                /// </summary>
                DC,
                DCsBatch,
                /// <summary>
                /// Both Fns705 categories, 11 and 12, share the single key class Variable.Fns705.
                /// </summary>
                Fns705Reports,
                Fns705Letters,
                DecryptedContentSending,

                /// <summary>
                /// The blank line above is layout only and numbering continues, so Session is 14
                /// and TechnicalSupport, the last member, is 21.
                /// </summary>
                Session,
                QuestionnaireForm,
                LandaNexWebEditor,
                UiNotifications,
                Organization,
                UnloadedDocumentsStatistics,
                UnloadedDocuments,
                TechnicalSupport
            }

            public enum Action
            {
                /// <summary>
                /// None is 0 and so is the default of an Action field that was never assigned. This
                /// lets "no action" be told apart from a real one.
                /// </summary>
                None,
                Add,
                RequestNews,
                /// <summary>
                /// Shares its name with IBadDCCore.CreateRequestPackageJobs, and RequestPackage
                /// likewise matches that interface's RetryRequestPackage wording, but the enum
                /// values are only labels and call nothing.
                /// </summary>
                CreateRequestPackageJobs,
                RequestPackage,
                CreateTask,
                StartHandling,
                FinishHandling,
                Launch,
                AssignClientInformation,
                Shutdown,
                ShowForm,
                ClickOnTheButton,
                ShowLink,
                ClickOnTheLink,
                OpenWebEditor,
                Show,
                Hide,
                Check,
                Send,
                PrepareReportPFR,
                Change,
                /// <summary>
                /// ClickAdd (22), ClickButtonAdd (23) and ClickOnTheButton (12) are separate
                /// values, so filtering events on one of them does not match events recorded with
                /// another.
                /// </summary>
                ClickAdd,
                ClickButtonAdd,
                ClickButtonDoNotAdd,
                ClickChange,
                ShowAddWindow,
                ClickLinkEditWarrant,
                Receive,
                ClickOpen,
                UploadFilesCompleted,
                ClickOnTheAction,
                /// <summary>
                /// ShowWindow is the last member, at 32. Appending after it is the only kind of
                /// change that keeps every existing Action number.
                /// </summary>
                ShowWindow
            }

            public enum Label
            {
                /// <summary>
                /// None is 0 and the default for an unassigned Label. The list runs to 60 members,
                /// ending at LandanexDeprecationLandingLink with value 59.
                /// </summary>
                None,
                DCSending,
                DCRequesting,
                AfterJobsCompleting,
                TakeSurveyNowButton,
                TakeSurveyLaterButton,
                DoNotRemindAnymoreButton,
                ControlBoxButton,
                EditButton,
                CloseButton,
                Summary,
                Account,
                VariousDCsAdding,
                StatLandaNexWebEditorV1,
                /// <summary>
                /// This member and ReportsSenderSettings share their names with the classes under
                /// Variable.SettingsStatistics, but the names are the only connection.
                /// </summary>
                LandaNexCoreSettings,
                ReportsSenderSettings,
                Start,
                Finish,
                Protocol,
                Meta,
                OrgCertificate,
                PersonCertificate,
                ListOrganization,
                Monitor,
                /// <summary>
                /// Label.DC (24) and Category.DC (9) belong to different enum types that merely
                /// share a name, so each must be qualified by its type wherever both are in scope.
                /// </summary>
                DC,
                Transaction,
                RetryButton,
                RemoveButton,
                CopyButton,
                CheckAndReceiveButton,
                SendAndReceiveButton,
                ReceiveForActiveAccountsButton,
                ReceiveForAccountButton,
                ReceiveWithSelectPeriodButton,
                RequestDocflowsListJob,
                RequestDocflowJob,
                ShowDetailedError,
                RequestFnsPackagesForPeriodButton,
                AdvertBulkSendInWeb,
                AdvertKonturArchive,
                DecryptedContentStatistics,
                OpenWindowDecryptedContentSending,
                /// <summary>
                /// The same name also exists in View (value 10 there, 42 here). A Label and a View
                /// value with this name are different values and are not interchangeable.
                /// </summary>
                StartWindowDecryptedContentSending,
                DontShowAgainButton,
                RemindMeLaterButton,
                StartSendingDecryptedContentButton,
                PauseButton,
                СontinueSendingDecryptedContentButton,
                GoWebExternButton,
                ContinueWorkLiteButton,
                BeginDecryptedContentSendingProcess,
                EndDecryptedContentSendingProcess,
                OkButton,
                StopSupportLetters,
                StopSupportFss,
                StopSupportSfr,
                AddWithoutInternet,
                LandanexDeprecatesSoonWarning,
                LandanexIsDeprecatedWarning,
                /// <summary>
                /// The trailing comma after the last member is valid C# and lets a new member be
                /// appended without editing this line.
                /// </summary>
                LandanexDeprecationLandingLink,
            }

            public enum View
            {
                /// <summary>
                /// View has no None member, so default(View) is EditOrganizationWindow, value 0. An
                /// unassigned View field therefore reads as that window rather than as "no view".
                /// </summary>
                EditOrganizationWindow,
                AddDocumentWindow,
                AddOrganizationWindow,
                UsersAndOrganizationWindow,
                JobsListWindow,
                UnloadedDocumentsWindow,
                DocumentView,
                MainWindow,
                ProgramInfoWindow,
                SettingsList,
                StartWindowDecryptedContentSending,
                ProgressWindowDecryptedContentSending
            }
        }

        /// <summary>
        /// Переменные, которые передаются в сбор статистики Edi:Match
        /// </summary>
        public static class Variable
        {
            /// <summary>
            /// Each nested class lists the variable keys for one kind of event. The class name
            /// matches a Category member in most cases, though DCChecking, DCReceiving,
            /// DCsAddition, Fns705, PfrDecryptedContentSending and Support match none.
            /// </summary>
            public static class ApplicationStatistics
            {
                /// <summary>
                /// The string "EventId" recurs in most classes here, but DCReceiving and
                /// UnloadedDocuments use "EventID" with a capital D, so a case-sensitive consumer
                /// sees these as two different keys.
                /// </summary>
                public const string EventId = "EventId";
                public const string InstallationDirectory = "InstallationDirectory";
                public const string ConfigurationDirectory = "ConfigurationDirectory";
                public const string LogsDirectory = "LogsDirectory";
                public const string DataDefaultDirectory = "DataDefaultDirectory";
            }

            public static class BackgroundTasksStatistics
            {
                public const string EventId = "EventId";
                public const string Type = "Type";
                public const string Count = "Count";
            }

            public static class DC
            {
                /// <summary>
                /// The key string is "DCid" with a lower-case i, while DecryptedContentSending.DCId
                /// and LandaNexWebEditor.DCId produce "DCId". The same identifier therefore yields
                /// two different keys, depending on the class.
                /// </summary>
                public const string DCId = "DCid";
                public const string DCType = "DCType";
                public const string DocumentsTotalSizeInBytes = "DocumentsTotalSizeInBytes";
                /// <summary>
                /// The organization keys in this class use an Org_ prefix and upper-case endings,
                /// such as "Org_ID" and "Org_INNKPP", whereas Variable.Organization uses "OrgId",
                /// "INN" and "KPP" for similar names. Renaming an identifier leaves the recorded
                /// key unchanged; only editing the string changes it.
                /// </summary>
                public const string OrgId = "Org_ID";
                public const string OrgName = "Org_Name";
                public const string OrgInnKpp = "Org_INNKPP";
                public const string OrgOkpo = "Org_OKPO";
                public const string OrgFssRegNumber = "Org_FssRegNumber";
                public const string OrgPfrRegNumbers = "Org_PfrRegNumbers";
                public const string ReportingPeriods = "ReportingPeriods";
                /// <summary>
                /// These keys have plural names, while LandaNexWebEditor holds the singular GFV and
                /// FormName. A value for several items under one key could be joined with a
                /// Value.Separator string.
                /// </summary>
                public const string GFVs = "GFVs";
                public const string FormNames = "FormNames";
                public const string PreviousStatus = "PreviousStatus";
                public const string SignCertificateType = "SignCertificateType";
                /// <summary>
                /// The time is recorded both in UTC and as local client time, so the offset can be
                /// worked out later. The Session and LandaNexWebEditor classes do the same.
                /// </summary>
                public const string MachineClientTimeUTC = "MachineClientTimeUTC";
                /// <summary>
                /// This is paired with the UTC key above. If 12:00 is recorded under the UTC key
                /// and 17:00 under this one, the client offset works out as +5 hours.
                /// </summary>
                public const string MachineClientTime = "MachineClientTime";
                public const string CurrentOperator = "CurrentOperator";
                public const string NeedWarrantFlag = "NeedWarrantFlag";
            }

            public static class DCChecking
            {
                /// <summary>
                /// No Category member is named DCChecking, so this class has no same-named
                /// category. TaskId and TraceId are the only identifier keys here.
                /// </summary>
                public const string TaskId = "TaskId";
                public const string TraceId = "TraceId";
                public const string ProtocolsCount = "ProtocolsCount";
                public const string ProtocolTypesWithErrors = "ProtocolTypesWithErrors";

                /// <summary>
                /// The keys below the blank line form a second group: Index and Type, then a count
                /// and a message list for warnings and another pair for errors.
                /// </summary>
                public const string Index = "Index";
                public const string Type = "Type";
                public const string WarningsCount = "WarningsCount";
                public const string WarningMessages = "WarningMessages";
                public const string ErrorsCount = "ErrorsCount";
                public const string ErrorMessages = "ErrorMessages";
            }

            public static class DCReceiving
            {
                /// <summary>
                /// Both this key and JobId use an upper-case "ID" ending, "EventID" and "JobID",
                /// unlike "EventId" elsewhere.
                /// </summary>
                public const string EventId = "EventID";
                public const string CurrentTab = "CurrentTab";
                public const string RequestType = "RequestType";
                /// <summary>
                /// Range bounds come in From/To pairs, one pair keyed by last-change time in UTC
                /// and one by timestamp. Each end of a range has its own key.
                /// </summary>
                public const string LastChangeDateTimeUTCFrom = "LastChangeDateTimeUTCFrom";
                public const string LastChangeDateTimeUTCTo = "LastChangeDateTimeUTCTo";
                public const string TimestampFrom = "TimestampFrom";
                public const string TimestampTo = "TimestampTo";
                public const string JobId = "JobID";
                public const string JobState = "JobState";
                public const string ErrorMessage = "ErrorMessage";
                public const string DocumentsCountInDocflow = "DocumentsCountInDocflow";
                public const string DocumentsCountInDB = "DocumentsCountInDB";
            }

            public static class DCsAddition
            {
                /// <summary>
                /// BatchId maps to "BatchID" with an upper-case "ID".
                /// </summary>
                public const string BatchId = "BatchID";
                /// <summary>
                /// No failed-count key exists. Where Count holds the total, failures follow as
                /// Count minus SuccessfulCount, for example 10 - 7 = 3.
                /// </summary>
                public const string Count = "Count";
                public const string SuccessfulCount = "SuccessfulCount";
                public const string CurrentTab = "CurrentTab";
                public const string State = "State";
                public const string ErrorMessages = "ErrorMessages";
                public const string FileNames = "FileNames";
                /// <summary>
                /// This key shares wording with Label.AddWithoutInternet (56), but only by name.
                /// </summary>
                public const string CountDCsAddWithoutInternet = "CountDCsAddWithoutInternet";
            }

            public static class DatabaseStatistics
            {
                public const string EventId = "EventId";
                public const string DatabaseType = "DatabaseType";
                public const string DatabaseSource = "DatabaseSource";
                public const string DatabaseName = "DatabaseName";
                public const string DatabaseVersion = "DatabaseVersion";
                public const string DatabaseSizeMB = "DatabaseSizeMB";
                public const string DatabaseIntegratedSecurity = "DatabaseIntegratedSecurity";
            }

            /// <summary>
            /// This class holds only the EventId key, although a Category member of the same name
            /// exists.
            /// </summary>
            public static class DcCountStatistics
            {
                public const string EventId = "EventId";
            }

            public static class DecryptedContentSending
            {
                /// <summary>
                /// The AttemptId and TaskId strings are identical to those in LandaNexWebEditor, so
                /// the two classes write the same key names for these values.
                /// </summary>
                public const string AttemptId = "AttemptId";
                public const string TaskId = "TaskId";
                public const string Account = "Account";
                public const string OrganizationId = "OrganizationId";
                public const string DCType = "DCType";
                public const string DCId = "DCId";
                public const string TransactionId = "TransactionId";
                public const string DocumentId = "DocumentId";
                /// <summary>
                /// The key name states kilobytes, while DC.DocumentsTotalSizeInBytes states bytes,
                /// so sizes recorded under the two keys are not directly comparable without
                /// conversion.
                /// </summary>
                public const string DocumentSizeInKb = "DocumentSizeInKb";
                /// <summary>
                /// This is the same UTC/local time pair as in DC, Session and LandaNexWebEditor,
                /// with identical key strings, so the offset can be worked out here too.
                /// </summary>
                public const string MachineClientTimeUTC = "MachineClientTimeUTC";
                public const string MachineClientTime = "MachineClientTime";
                public const string Exception = "Exception";
            }

            public static class Fns705
            {
                public const string Account = "Account";
                public const string GoodDCsCount = "GoodDCsCount";
                public const string BadDCsCount = "BadDCsCount";
                /// <summary>
                /// The Before/After pairs give a count on each side of a filtering step, for
                /// package groups and for packages. For example, 12 packages before and 9 after
                /// means 3 were filtered out.
                /// </summary>
                public const string PackageGroupsCountBeforeFiltering = "PackageGroupsCountBeforeFiltering";
                public const string PackageGroupsCountAfterFiltering = "PackageGroupsCountAfterFiltering";
                public const string PackagesCountBeforeFiltering = "PackagesCountBeforeFiltering";
                public const string PackagesCountAfterFiltering = "PackagesCountAfterFiltering";
                public const string RequestPackageJobsCount = "RequestPackageJobsCount";
                /// <summary>
                /// These keys sit next to the counts, so one Fns705 event can carry both the
                /// tallies and the details of a failed package request.
                /// </summary>
                public const string NextPackageRequestAttempt = "NextPackageRequestAttempt";
                public const string PackageRequestException = "PackageRequestException";
            }

            public static class LandaNexWebEditor
            {
                public const string Account = "Account";
                public const string OrganizationId = "OrganizationId";
                public const string DCType = "DCType";
                public const string DCId = "DCId";
                public const string DocumentId = "DocumentId";
                public const string GFV = "GFV";
                public const string AttemptId = "AttemptId";
                public const string TaskId = "TaskId";
                public const string DocumentEditingCompletionStatus = "DocumentEditingCompletionStatus";
                public const string MachineClientTimeUTC = "MachineClientTimeUTC";
                public const string MachineClientTime = "MachineClientTime";
                public const string Status = "Status";
                public const string ReportCheckStatus = "ReportCheckStatus";
                public const string WarrantCheckStatus = "WarrantCheckStatus";
                public const string EventId = "EventId";
                public const string OpenEditorOperationStatus = "OpenEditorOperationStatus";
                /// <summary>
                /// DocumentId and DocumentIdInEditor are separate keys, so the client's document id
                /// and the editor's own id can be recorded side by side.
                /// </summary>
                public const string DocumentIdInEditor = "DocumentIdInEditor";
                public const string ExceptionMessage = "ExceptionMessage";
                public const string FormName = "FormName";
            }

            /// <summary>
            /// This class holds the same EventId and Count strings as BackgroundTasksStatistics,
            /// minus Type, so these two keys are identical in both classes.
            /// </summary>
            public static class LandaNexWebEditorTasksStatistics
            {
                public const string EventId = "EventId";
                public const string Count = "Count";
            }

            public static class LicenceStatistics
            {
                public const string EventId = "EventId";
                /// <summary>
                /// These three keys describe licence-driven presentation and features. Their values
                /// are whatever the recording code puts under them.
                /// </summary>
                public const string HasSplashImage = "HasSplashImage";
                public const string MainWindowTitlePostFix = "MainWindowTitlePostFix";
                public const string FeatureNames = "FeatureNames";
            }

            public static class MachineStatistics
            {
                public const string EventId = "EventId";
                public const string MachineName = "MachineName";
                public const string IPAddresses = "IPAddresses";
                public const string OperationSystem = "OperationSystem";
                public const string InstalledDotNETFrameworkVersions = "InstalledDotNETFrameworkVersions";
                public const string CryptoProvider = "CryptoProvider";
                public const string CPU = "CPU";
                public const string RAMSize = "RAMSize";
                public const string AcrobatReaderInformation = "AcrobatReaderInformation";

                /// <summary>
                /// Nesting here only scopes the C# names. Monitor.Primary evaluates to plain
                /// "Primary" with no "Monitor." prefix, unlike the dotted keys under
                /// SettingsStatistics.
                /// </summary>
                public static class Monitor
                {
                    public const string Primary = "Primary";
                    public const string Resolution = "Resolution";
                    public const string Rectangle = "Rectangle";
                }
            }

            public static class Organization
            {
                public const string AdditionalRegNumPFR = "AdditionalRegNumPFR";
                public const string CertificateFNS = "CertificateFNS";
                public const string CertificateFSS = "CertificateFSS";
                public const string CertificatePFR = "CertificatePFR";
                public const string CertificateSfr = "CertificateSfr";
                public const string CertificateStat = "CertificateStat";
                /// <summary>
                /// The identifiers Inn and Kpp map to upper-case strings, "INN" and "KPP", as OKPO,
                /// TOGS and UPFR already are. Code must use the constants to get the recorded key.
                /// </summary>
                public const string Inn = "INN";
                public const string Kpp = "KPP";
                public const string OrgId = "OrgId";
                public const string OrgName = "OrgName";
                public const string RegNumFSS = "RegNumFSS";
                public const string RegNumPFR = "RegNumPFR";
                public const string OKPO = "OKPO";
                public const string TOGS = "TOGS";
                public const string UPFR = "UPFR";
                public const string Warrant = "Warrant";
                public const string EventId = "EventId";
            }

            public static class PfrDecryptedContentSending
            {
                public const string DecryptedContentType = "DecryptedContentType";
                /// <summary>
                /// The All and Sent counts come in pairs for reports and for letters. Where All is
                /// the total, the unsent number is the difference; for example, 20 reports with 15
                /// sent leaves 5.
                /// </summary>
                public const string DecryptedContentReportsCountAll = "DecryptedContentReportsCountAll";
                public const string DecryptedContentReportsCountSent = "DecryptedContentReportsCountSent";
                public const string DecryptedContentLettersCountAll = "DecryptedContentLettersCountAll";
                public const string DecryptedContentLettersCountSent = "DecryptedContentLettersCountSent";
            }

            /// <summary>
            /// Session, DC, DecryptedContentSending and LandaNexWebEditor all use the same two
            /// client-time strings. Id and ClientId are distinct keys with distinct strings.
            /// </summary>
            public static class Session
            {
                public const string Id = "Id";
                public const string MachineClientTimeUTC = "MachineClientTimeUTC";
                public const string MachineClientTime = "MachineClientTime";
                public const string ClientId = "ClientId";
                public const string ClientVersion = "ClientVersion";
            }

            public static class SettingsStatistics
            {
                public const string EventId = "EventId";

                public static class LandaNexCoreSettings
                {
                    public const string GzipImplementation = "GzipImplementation";

                    /// <summary>
                    /// Keys nested under a settings group carry that group as a dotted prefix, so
                    /// Backup.BackupsLocation evaluates to "Backup.BackupsLocation".
                    /// GzipImplementation and ShowRequestFnsNewsForPeriodAction have no prefix.
                    /// </summary>
                    public static class Backup
                    {
                        public const string BackupsLocation = "Backup.BackupsLocation";
                        public const string BackupRSBaseFiles = "Backup.BackupRSBaseFiles";
                    }

                    public static class FileStorage
                    {
                        public const string Location = "FileStorage.Location";
                        public const string FileSizeThreshold = "FileStorage.FileSizeThreshold";
                    }
                }

                public static class ReportsSenderSettings
                {
                    public const string ShowRequestFnsNewsForPeriodAction = "ShowRequestFnsNewsForPeriodAction";
                }
            }

            /// <summary>
            /// No Category member is named Support. TechnicalSupport is the closest by name, but
            /// nothing in this code ties the two together.
            /// </summary>
            public static class Support
            {
                public const string Status = "Status";
                public const string TimeSpent = "TimeSpent";
                public const string Size = "Size";
            }

            public static class UnloadedDocuments
            {
                /// <summary>
                /// Like DCReceiving, this class writes "EventID", whereas
                /// UnloadedDocumentsStatistics right below writes "EventId".
                /// </summary>
                public const string EventId = "EventID";
                public const string Count = "Count";
            }

            public static class UnloadedDocumentsStatistics
            {
                public const string EventId = "EventId";

                /// <summary>
                /// This class holds four row-count keys, one each for bad DC infos, bad transaction
                /// infos, bad letter transaction infos and bad transaction params. Label.Summary
                /// shares only the name.
                /// </summary>
                public static class Summary
                {
                    public const string BadDCInfosRowsCount = "BadDCInfosRowsCount";
                    public const string BadTransactionInfosRowsCount = "BadTransactionInfosRowsCount";
                    public const string BadLetterTransactionInfosRowsCount = "BadLetterTransactionInfosRowsCount";
                    public const string BadTransactionParamsRowsCount = "BadTransactionParamsRowsCount";
                }
            }

            public static class UserStatistics
            {
                public const string EventId = "EventId";
                public const string OrganizationsCount = "OrganizationsCount";
                public const string AccountInDBIndex = "AccountInDBIndex";
                public const string AccountInDBValue = "AccountInDBValue";
                public const string ServerName = "ServerName";
                public const string Disabled = "Disabled";
                /// <summary>
                /// Nine of these ten Latest...PackageDateTime keys name a specific package kind.
                /// LatestPackageDateTime is the only one without a kind in its name.
                /// </summary>
                public const string LatestFnsGprPackageDateTime = "LatestFnsGprPackageDateTime";
                public const string LatestPackageDateTime = "LatestPackageDateTime";
                public const string LatestFnsPackageDateTime = "LatestFnsPackageDateTime";
                public const string LatestPfrPackageDateTime = "LatestPfrPackageDateTime";
                public const string LatestStatPackageDateTime = "LatestStatPackageDateTime";
                public const string LatestLetterPackageDateTime = "LatestLetterPackageDateTime";
                public const string LatestIon534PackageDateTime = "LatestIon534PackageDateTime";
                public const string LatestFssPackageDateTime = "LatestFssPackageDateTime";
                public const string LatestSfrReportPackageDateTime = "LatestSfrReportPackageDateTime";
                public const string LatestFns534SubmissionPackageDateTime = "LatestFns534SubmissionPackageDateTime";
                public const string EnvironmentUserName = "EnvironmentUserName";
                public const string WindowsIdentityUserName = "WindowsIdentityUserName";
                public const string MachineId = "MachineId";
                /// <summary>
                /// Where every account is either enabled or disabled, the total equals the sum of
                /// the next two keys, for example 5 = 3 + 2.
                /// </summary>
                public const string AccountsInDBCount = "AccountsInDBCount";
                public const string EnabledAccountsInDBCount = "EnabledAccountsInDBCount";
                public const string DisabledAccountsInDBCount = "DisabledAccountsInDBCount";
                public const string CertificateType = "CertificateType";
            }

            public class QuestionnaireForm
            {
                public const string MachineId = "MachineId";
            }

            /// <summary>
            /// These are placeholder strings for a variable without a real value. "NULL" is four
            /// letters of upper-case text, not a null reference, and Value.None is unrelated to the
            /// None members of the enums.
            /// </summary>
            public static class Value
            {
                public const string Unknown = "Unknown";
                public const string None = "None";
                public const string Empty = "Empty";
                public const string NULL = "NULL";

                /// <summary>
                /// These are separators for joining several values into one string; joining "A" and
                /// "B" with Semicolon gives "A;B", and with Pipe gives "A|B".
                /// </summary>
                public static class Separator
                {
                    public const string Semicolon = ";";
                    public const string Pipe = "|";
                }
            }
        }
    }
}
