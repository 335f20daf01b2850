/*
 * Fills in missing database connection values in place, before the setting is used. Fix rejects a
 * null setting and then picks a path by server type. For MSSqlCE, only an empty DataSource is
 * replaced, with the default database file path. For MSSql, an empty DataSource gets a placeholder
 * server\instance string, and an empty Database gets a name from the same default database file.
 * Each replacement is logged as a warning, values that are present are left untouched, and any
 * other server type throws ArgumentException.
 */
using System;
using JetBrains.Annotations;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    public class MsSqlDbSettingFixer : IMsSqlDbSettingFixer
    {
        private readonly IApplicationDataDefaultLocation dataDefaultLocation;

        public MsSqlDbSettingFixer([NotNull] IApplicationDataDefaultLocation dataDefaultLocation)
        {
            if (dataDefaultLocation == null)
            {
                throw new ArgumentNullException("dataDefaultLocation");
            }

            this.dataDefaultLocation = dataDefaultLocation;
        }

        /// <summary>
        /// Changes the passed object instead of returning a copy, so callers see the repaired
        /// values on their own instance.
        /// </summary>
        public void Fix(MsSqlDbSetting setting)
        {
            if (setting == null)
            {
                throw new ArgumentNullException("setting");
            }

            switch (setting.ServerType)
            {
                case ServerTypes.MSSql:
                    FixMSSql(setting);
                    break;
                case ServerTypes.MSSqlCE:
                    FixMSSqlCE(setting);
                    break;
                default:
                    throw new ArgumentException(
                        string.Format("Неподдерживаемый тип БД: '{0}'", setting.ServerType), "setting");
            }
        }

        private void FixMSSqlCE(MsSqlDbSetting setting)
        {
            // A whitespace-only value counts as missing, the same as null or empty; for example, "
            // " is replaced just like null.
            if (string.IsNullOrWhiteSpace(setting.DataSource))
            {
                setting.DataSource = dataDefaultLocation.DatabaseFile.GetPath();
                log.Warn("Restoring default MSSqlCE DataSource setting value because value in settings was null or whitespace.");
            }
        }

        private void FixMSSql(MsSqlDbSetting setting)
        {
            if (string.IsNullOrWhiteSpace(setting.DataSource))
            {
                setting.DataSource = "Server\\Instance";
                log.Warn("Restoring default MSSql DataSource setting value because value in settings file was null or whitespace.");
            }

            // Checked separately from DataSource, so either value can be restored on its own.
            if (string.IsNullOrWhiteSpace(setting.Database))
            {
                setting.Database = dataDefaultLocation.DatabaseFile.GetName(true);
                log.Warn("Restoring default MSSql Database setting value because value in settings file was null or whitespace.");
            }
        }

        /// <summary>
        /// One static logger is shared by every instance.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("Core");
    }
}
