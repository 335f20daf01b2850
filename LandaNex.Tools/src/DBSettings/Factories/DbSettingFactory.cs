/*
 * Builds a MsSqlDbSetting preset for a server type from the injected default data location;
 * unsupported server types throw.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DBSettings.Factories
{
    public class DbSettingFactory : IDbSettingFactory
    {
        public DbSettingFactory([NotNull] IApplicationDataDefaultLocation dataDefaultLocation)
        {
            if (dataDefaultLocation == null)
                throw new ArgumentNullException("dataDefaultLocation");
            this.dataDefaultLocation = dataDefaultLocation;
        }

        public MsSqlDbSetting CreateMsSqlDbSettingFor(ServerTypes serverType)
        {
            switch (serverType)
            {
            // Full server: DataSource is a fixed literal, Database comes from the default database
            // file name, and IntegratedSecurity is set to true.
            case ServerTypes.MSSql:
                return new MsSqlDbSetting
                        {
                            ServerType = serverType,
                            DataSource = "Server\\Instance",
                            Database = dataDefaultLocation.DatabaseFile.GetName(true),
                            IntegratedSecurity = true,
                        };
            // Compact edition: DataSource is the full database file path, Database stays null and
            // IntegratedSecurity is off.
            case ServerTypes.MSSqlCE:
                return new MsSqlDbSetting
                        {
                            ServerType = serverType,
                            DataSource = dataDefaultLocation.DatabaseFile.GetPath(),
                            IntegratedSecurity = false,
                        };
            // Any other value, including ServerTypes.Firebird, throws ArgumentOutOfRangeException.
            default:
                throw new ArgumentOutOfRangeException("serverType");
            }
        }

        private readonly IApplicationDataDefaultLocation dataDefaultLocation;
    }
}
