/*
 * Connection settings for a database. DataSource serves as the server name for SQL Server and as
 * the file path for the SQL CE file backuper.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService
{
    public class DbSettingInformation
    {
        #region SqlConnectionSetting

        public string DataSource { get; set; }
        public string Database { get; set; }
        public int Port { get; set; }
        public string UserId { get; set; }
        public string Password { get; set; }
        public bool IntegratedSecurity { get; set; }
        public int CommandTimeout { get; set; }
        #endregion
    }
}
