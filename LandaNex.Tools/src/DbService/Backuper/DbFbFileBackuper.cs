/*
 * Copies a Firebird database file directly. The path comes from the Database setting, and the
 * backup is named with GetName(false) of that path.
 */
using LandaNex.Common.Tools.IO;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DbService.Backuper
{
    internal class DbFbFileBackuper : DbFileBackuper
    {
        public DbFbFileBackuper(IDbService dbService) : base(dbService)
        {
        }

        protected override string DBFilePath
        {
            get { return dbService.DbSettingInformation.Database; }
        }

        public override string BackupFileName
        {
            get
            {
                var file = new File(DBFilePath);
                return file.GetName(false);
            }
        }
    }
}
