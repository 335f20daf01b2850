/*
 * Supplies the MS SQL database name. It takes the name configured on the database service and
 * falls back to the factory's default MS SQL setting when none is set.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService
{
    #region using

    using System;

    using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings.Factories;

    #endregion

    public class MSSqlDatabaseNameProvider : IMSSqlDatabaseNameProvider
    {
        public MSSqlDatabaseNameProvider([NotNull] IDbService dbService, [NotNull] IDbSettingFactory dbSettingFactory)
        {
            if(dbService == null)
                throw new ArgumentNullException("dbService");
            this.dbService = dbService;
            if(dbSettingFactory == null)
                throw new ArgumentNullException("dbSettingFactory");
            this.dbSettingFactory = dbSettingFactory;
        }

        public string Get()
        {
            // Null, empty and whitespace-only names all count as unset, so a configured value of "
            // " yields the default rather than being returned.
            if(string.IsNullOrWhiteSpace(dbService.DbSettingInformation.Database))
                return GetDefault();
            return dbService.DbSettingInformation.Database;
        }

        private string GetDefault()
        {
            return dbSettingFactory.CreateMsSqlDbSettingFor(ServerTypes.MSSql).Database;
        }

        private readonly IDbService dbService;
        private readonly IDbSettingFactory dbSettingFactory;
    }
}
