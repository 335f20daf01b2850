/*
 * Core application settings contract, layered on the proxy and advanced connection settings.
 * Grouped sub-settings for auto-update, databases, backup and file storage are get-only, while
 * scalar limits, flags, paths and URLs also have setters.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    public interface IKELiteCoreSettings : IConnectionSetting
    {
        /// <summary>
        /// The grouped objects from here through FileStorageSettings cannot be replaced through
        /// this interface, only read.
        /// </summary>
        AutoUpdateSettings AutoUpdateSettings { get; }
        AutoIonSettings AutoIon { get; }
        AutoFnsSettings AutoFns { get; }
        NewsLetterSettings NewsLetter { get; }
        FbDbSetting DbSetting { get; }
        MsSqlDbSetting MsSqlDbSetting { get; }
        BackupSetting BackupSetting { get; }
        FileStorageSettings FileStorageSettings { get; }
        string GzipImplementation { get; set; }
        string PackageLogger { get; set; }
        long CheckLimit { get; set; }
        CheckEnabledSettings CheckEnabled { get; set; }
        bool PrivateKeyCacheEnabled { get; set; }
        bool CertificatesAutoUpdateEnabled { get; set; }
        bool FssCertificatesAutoAssignEnabled { get; set; }
        /// <summary>
        /// Unsigned, so a negative count cannot be stored; the same holds for the other uint
        /// settings.
        /// </summary>
        uint PfrOrgsPerLogRequest { get; set; }
        uint MaxNumberOfNewsInResponse { get; set; }
        long FnsReportMaxPackageSize { get; set; }
        string ClassificationResourcesUpdateLink { get; set; }
        string DiadocApiUrl { get; set; }
        long ForcedEmbargoSize { get; set; }
        /// <summary>
        /// Measured in whole seconds, held as an int.
        /// </summary>
        int PrintFormOrderTimeOutInSeconds { get; set; }
        long MaximumDisplayableSize { get; set; }
        string AutoExportFolder { get; set; }
        /// <summary>
        /// Unlike the grouped settings above, this object and the two batch-handling objects at the
        /// end can be replaced through their setters.
        /// </summary>
        DriveContentsTtlSettings DriveContentsTtlSettings { get; set; }
        bool FnsOrganizationSignatureCertificateForIONEnabled { get; set; }
        bool DeleteFilesAfterAddingInLandaNex { get; set; }
        bool IgnoreMriCodeCheck { get; set; }
        long MaxRowsCountInDBQueryResult { get; set; }
        bool CheckAddedStatReportHash { get; set; }
        /// <summary>
        /// Cache lifetime in minutes.
        /// </summary>
        uint CertificatesForEncryptCacheTimeInMinutes { get; set; }
        bool SendOnlyFromRegisteredOrgs { get; set; }
        bool LandaNexAllowToDeleteLocalDC { get; set; }
        FnsReportBatchHandlingSettings FnsBatchHandlingSettings { get; set; }
        FnsSubmissionBatchHandlingSettings FnsSubmissionBatchHandlingSettings { get; set; }
    }
}
