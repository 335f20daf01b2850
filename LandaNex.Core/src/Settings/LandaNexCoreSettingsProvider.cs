/*
 * Loads the core settings through the SettingsProviderSmartAccess base, using the file path given
 * by the configuration location's LandaNexCoreDLLSettingFile. Correct normalizes a loaded
 * LandaNexCoreSettings in place: zero counters fall back to their defaults, the MS SQL setting
 * goes through the fixer, and the file-storage settings are rebuilt. GetDefault builds the
 * fallback instance with an MSSqlCE database setting. Callers use the static Instance.
 */
using System;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings.Factories;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Tools.Security;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    public class LandaNexCoreSettingsProvider : SettingsProviderSmartAccess<LandaNexCoreSettings, IKELiteCoreSettings>, IKELiteCoreSettingsProvider
    {
        private readonly IDbSettingFactory dbSettingFactory;
        private readonly IMsSqlDbSettingFixer msSqlDbSettingFixer;
        private readonly IFileStorageLocationProvider fileStorageLocationProvider;
        private const int BigFileSizeThresholdMinValue = 1;

        /// <summary>
        /// Private, so Instance is the only provider; a null dependency throws
        /// ArgumentNullException.
        /// </summary>
        private LandaNexCoreSettingsProvider([NotNull] IApplicationConfigurationLocation configurationLocation,
                                           [NotNull] IDbSettingFactory dbSettingFactory,
                                           [NotNull] IMsSqlDbSettingFixer msSqlDbSettingFixer,
                                           [NotNull] IFileStorageLocationProvider fileStorageLocationProvider)
            : base(configurationLocation.LandaNexCoreDLLSettingFile.GetPath(), true)
        {
            this.dbSettingFactory = dbSettingFactory ?? throw new ArgumentNullException(nameof(dbSettingFactory));
            this.msSqlDbSettingFixer = msSqlDbSettingFixer ?? throw new ArgumentNullException(nameof(msSqlDbSettingFixer));
            this.fileStorageLocationProvider = fileStorageLocationProvider ?? throw new ArgumentNullException(nameof(fileStorageLocationProvider));
        }

        /// <summary>
        /// The MS SQL setting is fixed before the file-storage settings are rebuilt, because a
        /// blank storage location is computed from that MS SQL setting.
        /// </summary>
        protected override void Correct(LandaNexCoreSettings settings)
        {
            settings.PfrOrgsPerLogRequest = GetPositiveValue(settings.PfrOrgsPerLogRequest, LandaNexCoreSettings.PfrOrgsPerLogRequestDefault);
            settings.MaxNumberOfNewsInResponse = GetPositiveValue(settings.MaxNumberOfNewsInResponse, LandaNexCoreSettings.MaxNumberOfNewsInResponseDefault);
            msSqlDbSettingFixer.Fix(settings.MsSqlDbSetting);
            settings.FileStorageSettings = CorrectFileStorageSettings(settings);
        }

        protected override LandaNexCoreSettings GetDefault()
        {
            return new LandaNexCoreSettings
                   {
                       MsSqlDbSetting = dbSettingFactory.CreateMsSqlDbSettingFor(ServerTypes.MSSqlCE)
                   };
        }

        /// <summary>
        /// 0 becomes the default and any other value is kept: with default 1000, 0 gives 1000 and
        /// 250 stays 250.
        /// </summary>
        private static uint GetPositiveValue(uint value, uint defaultValue)
        {
            return value == 0 ? defaultValue : value;
        }

        /// <summary>
        /// Returns a new object: FileSizeThreshold is raised to at least 1 (0 becomes 1, 5 stays
        /// 5), and a null, empty or whitespace Location is replaced by one the location provider
        /// derives from the MS SQL setting.
        /// </summary>
        private FileStorageSettings CorrectFileStorageSettings(IKELiteCoreSettings settings)
        {
            var fileStorageSettings = settings.FileStorageSettings;
            return new FileStorageSettings
                   {
                       FileSizeThreshold = Math.Max(fileStorageSettings.FileSizeThreshold, BigFileSizeThresholdMinValue),
                       Location = string.IsNullOrWhiteSpace(fileStorageSettings.Location) ? fileStorageLocationProvider.Get(settings.MsSqlDbSetting, (Func<bool>)null) : fileStorageSettings.Location
                   };
        }

        #region StaticProvider

        /// <summary>
        /// Built during type initialization from ApplicationLocation.DataDefaultLocation;
        /// ProxySettingAccessor also reads and saves through it.
        /// </summary>
        public static readonly LandaNexCoreSettingsProvider Instance = new LandaNexCoreSettingsProvider(ApplicationLocation.ConfigurationLocation,
                                                                                                    new DbSettingFactory(ApplicationLocation.DataDefaultLocation),
                                                                                                    new MsSqlDbSettingFixer(ApplicationLocation.DataDefaultLocation),
                                                                                                    new FileStorageLocationProvider());

        #endregion
    }
}
