/*
 * Defines the root "setting" document of the core configuration, read and written by XmlSerializer
 * and loaded through LandaNexCoreSettingsProvider. The constructor gives most properties a
 * default, so elements missing from the XML keep those values, while nested sections such as
 * ProxySetting or AutoFnsSettings are separate objects under their own elements. Equals and
 * GetHashCode run over the same list of properties, so two loaded instances can be compared
 * property by property.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using TelnoVik.GARLENOR.LandaNex.Core.Settings.External;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    /// <summary>
    /// The root name "setting" applies when this class is the document root; each nested section
    /// class is written under the element name set on its property below.
    /// </summary>
    [UsedImplicitly]
    [XmlRoot("setting")]
    public class LandaNexCoreSettings : IKELiteCoreSettings, IEquatable<LandaNexCoreSettings>
    {
        /// <summary>
        /// Default for FnsReportMaxPackageSize, the largest long; the DefaultValue attribute on
        /// that property reuses it, so an unchanged value is left out of the XML.
        /// </summary>
        public const long FnsReportMaxPackageSizeDefault = long.MaxValue;
        /// <summary>
        /// These two defaults are also used by the provider's Correct, which puts them back
        /// whenever a loaded value is 0.
        /// </summary>
        public const int PfrOrgsPerLogRequestDefault = 1000;
        public const int MaxNumberOfNewsInResponseDefault = 1200;
        /// <summary>
        /// Default update address; it is also the DefaultValue of
        /// ClassificationResourcesUpdateLink, so the link is not written to the XML while it is
        /// unchanged.
        /// </summary>
        public const string ClassificationResourcesUpdateLinkDefault = "https://update.kontur.ru/lite/classificationresources/updates.xml";

        /// <summary>
        /// XmlSerializer needs this parameterless constructor and runs it before reading the XML,
        /// so each assignment here is the value kept when the matching element is absent.
        /// </summary>
        [UsedImplicitly]
        public LandaNexCoreSettings()
        {
            AutoUpdateSettings = new AutoUpdateSettings();
            Proxy = new ProxySetting();
            Advanced = new AdvancedSetting();
            AutoIon = new AutoIonSettings();
            AutoFns = new AutoFnsSettings();
            NewsLetter = new NewsLetterSettings();
            // Both database settings get plain defaults here; the provider's GetDefault replaces
            // the MS SQL one with a setting built by its factory.
            DbSetting = new FbDbSetting();
            MsSqlDbSetting = new MsSqlDbSetting();
            BackupSetting = new BackupSetting();
            FileStorageSettings = new FileStorageSettings();
            DriveContentsTtlSettings = new DriveContentsTtlSettings();
            GzipImplementation = "sharpziplib";
            // Empty strings rather than null; Equals and GetHashCode treat null and empty as
            // different values, so "" and a missing value do not compare equal.
            PackageLogger = "";
            // int.MaxValue widened into the long CheckLimit, so the default is 2147483647, not
            // long.MaxValue.
            CheckLimit = int.MaxValue;
            CheckEnabled = new CheckEnabledSettings();
            PrivateKeyCacheEnabled = false;
            CertificatesAutoUpdateEnabled = true;
            FssCertificatesAutoAssignEnabled = true;
            PfrOrgsPerLogRequest = PfrOrgsPerLogRequestDefault;
            MaxNumberOfNewsInResponse = MaxNumberOfNewsInResponseDefault;
            FnsReportMaxPackageSize = FnsReportMaxPackageSizeDefault;
            ClassificationResourcesUpdateLink = ClassificationResourcesUpdateLinkDefault;
            ForcedEmbargoSize = -1;
            PrintFormOrderTimeOutInSeconds = 5;
            // The display limit default comes from the Megabyte extension applied to 4.
            MaximumDisplayableSize = 4.Megabyte();
            AutoExportFolder = "";
            DeleteFilesAfterAddingInLandaNex = false;
            IgnoreMriCodeCheck = false;
            MaxRowsCountInDBQueryResult = 50000;
            CheckAddedStatReportHash = false;
            CertificatesForEncryptCacheTimeInMinutes = 30;
            SendOnlyFromRegisteredOrgs = false;
            LandaNexAllowToDeleteLocalDC = false;
            FnsBatchHandlingSettings = new FnsReportBatchHandlingSettings();
            FnsSubmissionBatchHandlingSettings = new FnsSubmissionBatchHandlingSettings();
        }

        /// <summary>
        /// When one of these section elements is absent, the instance the constructor created stays
        /// in place rather than becoming null.
        /// </summary>
        [UsedImplicitly]
        [XmlElement("AutoUpdate")]
        public AutoUpdateSettings AutoUpdateSettings { get; set; }

        [UsedImplicitly]
        [XmlElement("Proxy")]
        public ProxySetting Proxy { get; set; }

        [UsedImplicitly]
        [XmlElement("Advanced")]
        public AdvancedSetting Advanced { get; set; }

        [UsedImplicitly]
        [XmlElement("AutoIon")]
        public AutoIonSettings AutoIon { get; set; }

        [UsedImplicitly]
        [XmlElement("AutoFns")]
        public AutoFnsSettings AutoFns { get; set; }

        [UsedImplicitly]
        [XmlElement("NewsLetter")]
        public NewsLetterSettings NewsLetter { get; set; }

        [UsedImplicitly]
        [XmlElement("DbSetting")]
        public FbDbSetting DbSetting { get; set; }

        /// <summary>
        /// The XML element is spelled MSSqlDbSetting, unlike the property; if the element name
        /// changed, values in existing files would be ignored on load.
        /// </summary>
        [UsedImplicitly]
        [XmlElement("MSSqlDbSetting")]
        public MsSqlDbSetting MsSqlDbSetting { get; set; }

        [UsedImplicitly]
        [XmlElement("Backup")]
        public BackupSetting BackupSetting { get; set; }

        [UsedImplicitly]
        [XmlElement("FileStorage")]
        public FileStorageSettings FileStorageSettings { get; set; }

        [UsedImplicitly]
        [XmlElement("GzipImplementation")]
        public string GzipImplementation { get; set; }

        [UsedImplicitly]
        [XmlElement("PackageLogger")]
        public string PackageLogger { get; set; }

        [UsedImplicitly]
        [XmlElement("CheckLimit")]
        public long CheckLimit { get; set; }

        [UsedImplicitly]
        [XmlElement("CheckEnabled")]
        public CheckEnabledSettings CheckEnabled { get; set; }

        [UsedImplicitly]
        [XmlElement("PrivateKeyCacheEnabled")]
        public bool PrivateKeyCacheEnabled { get; set; }

        [UsedImplicitly]
        [XmlElement("SendOnlyFromRegisteredOrgs")]
        public bool SendOnlyFromRegisteredOrgs { get; set; }

        [UsedImplicitly]
        [XmlElement("CertificatesAutoUpdateEnabled")]
        public bool CertificatesAutoUpdateEnabled { get; set; }

        [XmlElement("FssCertificatesAutoAssignEnabled")]
        public bool FssCertificatesAutoAssignEnabled { get; set; }

        /// <summary>
        /// Declared uint, so a negative number in the XML will not parse; 0 is still accepted and
        /// is replaced by the default in the provider's Correct.
        /// </summary>
        [UsedImplicitly]
        [XmlElement("PfrOrgsPerLogRequest")]
        public uint PfrOrgsPerLogRequest { get; set; }

        [UsedImplicitly]
        [XmlElement("MaxNumberOfNewsInResponse")]
        public uint MaxNumberOfNewsInResponse { get; set; }

        /// <summary>
        /// DefaultValue makes XmlSerializer omit this element when it equals long.MaxValue; on
        /// reading, the constructor has already set that value, so the omission round-trips.
        /// </summary>
        [XmlElement("FnsReportMaxPackageSize")]
        [DefaultValue(FnsReportMaxPackageSizeDefault)]
        public long FnsReportMaxPackageSize { get; set; }

        /// <summary>
        /// Same DefaultValue handling as the package size: the default link is not written out, and
        /// the constructor restores it on load.
        /// </summary>
        [XmlElement("ClassificationResourcesUpdateLink")]
        [DefaultValue(ClassificationResourcesUpdateLinkDefault)]
        public string ClassificationResourcesUpdateLink { get; set; }

        /// <summary>
        /// The e-document service's API address for auto-export; null (no element) leaves the client's own address.
        /// </summary>
        [XmlElement("DiadocApiUrl")]
        public string DiadocApiUrl { get; set; }

        /// <summary>
        /// Properties without XmlElement, from here on, are still serialized under their own
        /// property names, because XmlSerializer includes every public read/write property unless
        /// it is marked XmlIgnore.
        /// </summary>
        public long ForcedEmbargoSize { get; set; }

        public int PrintFormOrderTimeOutInSeconds { get; set; }

        public long MaximumDisplayableSize { get; set; }

        public string AutoExportFolder { get; set; }

        public DriveContentsTtlSettings DriveContentsTtlSettings { get; set; }

        /// <summary>
        /// Not set in the constructor, so it starts as false.
        /// </summary>
        public bool FnsOrganizationSignatureCertificateForIONEnabled { get; set; }

        public bool DeleteFilesAfterAddingInLandaNex { get; set; }

        public bool IgnoreMriCodeCheck { get; set; }

        public long MaxRowsCountInDBQueryResult { get; set; }

        [XmlElement("CheckAddedStatReportHash")]
        public bool CheckAddedStatReportHash { get; set; }


        /// <summary>
        /// Declared uint with a constructor default of 30; GetHashCode casts it to int.
        /// </summary>
        public uint CertificatesForEncryptCacheTimeInMinutes { get; set; }

        [XmlElement("LandaNexAllowToDeleteLocalDC")]
        public bool LandaNexAllowToDeleteLocalDC { get; set; }

        /// <summary>
        /// The XML uses the element names ReportBatchHandling and SubmissionBatchHandling, not the
        /// property names.
        /// </summary>
        [XmlElement("ReportBatchHandling")]
        public FnsReportBatchHandlingSettings FnsBatchHandlingSettings { get; set; }

        [XmlElement("SubmissionBatchHandling")]
        public FnsSubmissionBatchHandlingSettings FnsSubmissionBatchHandlingSettings { get; set; }

        /// <summary>
        /// Reference-typed members go through the static object.Equals, which returns true for two
        /// nulls or the same reference and otherwise calls the member's own Equals; strings use
        /// ordinal string.Equals and value types use ==.
        /// </summary>
        public bool Equals(LandaNexCoreSettings other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // A property added to the class must go into both this comparison and GetHashCode;
            // otherwise equal instances could hash differently, or instances that differ could
            // compare equal.
            return Equals(AutoUpdateSettings, other.AutoUpdateSettings) && Equals(Proxy, other.Proxy) && Equals(Advanced, other.Advanced) && Equals(AutoIon, other.AutoIon) && Equals(AutoFns, other.AutoFns) && Equals(NewsLetter, other.NewsLetter) && Equals(DbSetting, other.DbSetting) && Equals(MsSqlDbSetting, other.MsSqlDbSetting) && Equals(BackupSetting, other.BackupSetting) && Equals(FileStorageSettings, other.FileStorageSettings) && string.Equals(GzipImplementation, other.GzipImplementation) && string.Equals(PackageLogger, other.PackageLogger) && CheckLimit == other.CheckLimit && Equals(CheckEnabled, other.CheckEnabled) && PrivateKeyCacheEnabled == other.PrivateKeyCacheEnabled && SendOnlyFromRegisteredOrgs == other.SendOnlyFromRegisteredOrgs && CertificatesAutoUpdateEnabled == other.CertificatesAutoUpdateEnabled && FssCertificatesAutoAssignEnabled == other.FssCertificatesAutoAssignEnabled && PfrOrgsPerLogRequest == other.PfrOrgsPerLogRequest && MaxNumberOfNewsInResponse == other.MaxNumberOfNewsInResponse && FnsReportMaxPackageSize == other.FnsReportMaxPackageSize && string.Equals(ClassificationResourcesUpdateLink, other.ClassificationResourcesUpdateLink) && string.Equals(DiadocApiUrl, other.DiadocApiUrl) && ForcedEmbargoSize == other.ForcedEmbargoSize && PrintFormOrderTimeOutInSeconds == other.PrintFormOrderTimeOutInSeconds && MaximumDisplayableSize == other.MaximumDisplayableSize && string.Equals(AutoExportFolder, other.AutoExportFolder) && Equals(DriveContentsTtlSettings, other.DriveContentsTtlSettings) && FnsOrganizationSignatureCertificateForIONEnabled == other.FnsOrganizationSignatureCertificateForIONEnabled && DeleteFilesAfterAddingInLandaNex == other.DeleteFilesAfterAddingInLandaNex && IgnoreMriCodeCheck == other.IgnoreMriCodeCheck && MaxRowsCountInDBQueryResult == other.MaxRowsCountInDBQueryResult && CheckAddedStatReportHash == other.CheckAddedStatReportHash && CertificatesForEncryptCacheTimeInMinutes == other.CertificatesForEncryptCacheTimeInMinutes && LandaNexAllowToDeleteLocalDC == other.LandaNexAllowToDeleteLocalDC && Equals(FnsBatchHandlingSettings, other.FnsBatchHandlingSettings) && Equals(FnsSubmissionBatchHandlingSettings, other.FnsSubmissionBatchHandlingSettings);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requires the exact runtime type, so an instance of a derived class never equals a
            // plain LandaNexCoreSettings even when every value matches.
            if (obj.GetType() != GetType())
                return false;
            return Equals((LandaNexCoreSettings)obj);
        }

        /// <summary>
        /// Combines the same properties that Equals checks: each step multiplies the running value
        /// by 397 and XORs in the next member's hash, and a null member adds 0.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked lets the multiplications wrap on overflow instead of throwing, even when
            // the project is built with overflow checking.
            unchecked
            {
                var hashCode = AutoUpdateSettings != null ? AutoUpdateSettings.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (Proxy != null ? Proxy.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Advanced != null ? Advanced.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AutoIon != null ? AutoIon.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (AutoFns != null ? AutoFns.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (NewsLetter != null ? NewsLetter.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (DbSetting != null ? DbSetting.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (MsSqlDbSetting != null ? MsSqlDbSetting.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (BackupSetting != null ? BackupSetting.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FileStorageSettings != null ? FileStorageSettings.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (GzipImplementation != null ? GzipImplementation.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (PackageLogger != null ? PackageLogger.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ CheckLimit.GetHashCode();
                hashCode = (hashCode * 397) ^ (CheckEnabled != null ? CheckEnabled.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ PrivateKeyCacheEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ SendOnlyFromRegisteredOrgs.GetHashCode();
                hashCode = (hashCode * 397) ^ CertificatesAutoUpdateEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ FssCertificatesAutoAssignEnabled.GetHashCode();
                // uint values are cast to int: 1000 stays 1000, while a value above int.MaxValue
                // wraps to a negative number, which still hashes the same way every time.
                hashCode = (hashCode * 397) ^ (int)PfrOrgsPerLogRequest;
                hashCode = (hashCode * 397) ^ (int)MaxNumberOfNewsInResponse;
                hashCode = (hashCode * 397) ^ FnsReportMaxPackageSize.GetHashCode();
                hashCode = (hashCode * 397) ^ (ClassificationResourcesUpdateLink != null ? ClassificationResourcesUpdateLink.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (DiadocApiUrl != null ? DiadocApiUrl.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ ForcedEmbargoSize.GetHashCode();
                // An int is its own hash, so it is XORed in directly.
                hashCode = (hashCode * 397) ^ PrintFormOrderTimeOutInSeconds;
                hashCode = (hashCode * 397) ^ MaximumDisplayableSize.GetHashCode();
                hashCode = (hashCode * 397) ^ (AutoExportFolder != null ? AutoExportFolder.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (DriveContentsTtlSettings != null ? DriveContentsTtlSettings.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ FnsOrganizationSignatureCertificateForIONEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ DeleteFilesAfterAddingInLandaNex.GetHashCode();
                hashCode = (hashCode * 397) ^ IgnoreMriCodeCheck.GetHashCode();
                hashCode = (hashCode * 397) ^ MaxRowsCountInDBQueryResult.GetHashCode();
                hashCode = (hashCode * 397) ^ CheckAddedStatReportHash.GetHashCode();
                hashCode = (hashCode * 397) ^ (int)CertificatesForEncryptCacheTimeInMinutes;
                hashCode = (hashCode * 397) ^ LandaNexAllowToDeleteLocalDC.GetHashCode();
                hashCode = (hashCode * 397) ^ (FnsBatchHandlingSettings != null ? FnsBatchHandlingSettings.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FnsSubmissionBatchHandlingSettings != null ? FnsSubmissionBatchHandlingSettings.GetHashCode() : 0);
                // The result depends on settable properties, so it changes whenever any compared
                // setting changes.
                return hashCode;
            }
        }
    }
}
