using System;

namespace TelnoVik.GARLENOR.LandaNex.Updater
{
    /// <summary>
    /// The database is newer than the newest version this program knows.
    /// </summary>
    public class UnsupportedDBVersionException : ApplicationException
    {
        public UnsupportedDBVersionException(Version dbVersion)
            : base(string.Format("Версия базы данных {0} не поддерживается этой версией программы.", dbVersion))
        {
            DbVersion = dbVersion;
        }

        public Version DbVersion { get; }
    }
}
