/*
 * Turns a stored DbSetting into the DbSettingInformation used to connect. Every field is copied,
 * and the encoded password is decoded through IDBPasswordService.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings.Services;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Converters
{
    public class DbSettingInformationConverter : IDbSettingInformationConverter
    {
        public DbSettingInformationConverter([NotNull] IDBPasswordService dbPasswordService)
        {
            // The service and the setting are both checked up front, so a null shows up as
            // ArgumentNullException rather than later during connection.
            if (dbPasswordService == null)
                throw new ArgumentNullException("dbPasswordService");
            this.dbPasswordService = dbPasswordService;
        }

        public DbSettingInformation ConvertFrom(DbSetting dbSetting)
        {
            if (dbSetting == null)
                throw new ArgumentNullException("dbSetting");

            // Password is the only field that is changed; the rest, including Port and
            // CommandTimeout, are copied as they are.
            return new DbSettingInformation
                {
                    DataSource = dbSetting.DataSource,
                    Database = dbSetting.Database,
                    Port = dbSetting.Port,
                    UserId = dbSetting.UserId,
                    Password = dbPasswordService.Decode(dbSetting.EncodedPassword),
                    IntegratedSecurity = dbSetting.IntegratedSecurity,
                    CommandTimeout = dbSetting.CommandTimeout
                };
        }

        private readonly IDBPasswordService dbPasswordService;
    }
}
