/*
 * Holds database server details and renders them as text. Every property is read-only except
 * DatabaseName. GetDescription writes a header line, then one tab-indented "name: value" line for
 * each property that is set, skipping those left null.
 */
using System.Text;

using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    public class DatabaseInfo
    {
        /// <summary>
        /// Every argument is optional, so new DatabaseInfo() gives an instance with all properties
        /// null, whose description is just the header line.
        /// </summary>
        public DatabaseInfo(ServerTypes? type = null,
                            string dataSource = null,
                            string databaseName = null,
                            string version = null,
                            int? size = null,
                            bool? integratedSecurity = null,
                            string productVersion = null,
                            string productLevel = null,
                            string edition = null,
                            int? isIntegratedSecurityOnly = null,
                            int? filestreamEffectiveLevel = null)
        {
            FilestreamEffectiveLevel = filestreamEffectiveLevel;
            IsIntegratedSecurityOnly = isIntegratedSecurityOnly;
            Edition = edition;
            ProductLevel = productLevel;
            ProductVersion = productVersion;
            IntegratedSecurity = integratedSecurity;
            Size = size;
            Version = version;
            DataSource = dataSource;
            DatabaseName = databaseName;
            Type = type;
        }

        public override string ToString()
        {
            return GetDescription();
        }

        /// <summary>
        /// DataSource and DatabaseName are stored but not written into the description.
        /// </summary>
        public string GetDescription()
        {
            var sb = new StringBuilder();
            sb.AppendLine("Информация о базе данных:");
            AppendParam(sb, "Тип", Type);
            AppendParam(sb, "Версия", Version);
            AppendParam(sb, "Размер в МБ", Size);
            AppendParam(sb, "IntegratedSecurity", IntegratedSecurity);
            AppendParam(sb, "ProductVersion", ProductVersion);
            AppendParam(sb, "ProductLevel", ProductLevel);
            AppendParam(sb, "Edition", Edition);
            AppendParam(sb, "IsIntegratedSecurityOnly", IsIntegratedSecurityOnly);
            AppendParam(sb, "FilestreamEffectiveLevel", FilestreamEffectiveLevel);
            return sb.ToString();
        }

        private static void AppendParam(StringBuilder sb, string paramName, object paramValue)
        {
            // A null nullable is boxed to null, so unset properties are left out of the output.
            // For example, Size = 512 gives the line "\tРазмер в МБ: 512", while a null Size adds
            // nothing.
            if (paramValue == null) return;
            sb.AppendLine(string.Format("\t{0}: {1}", paramName, paramValue));
        }

        public ServerTypes? Type { get; }

        public string DataSource { get; }

        /// <summary>
        /// This is the only property with a setter, so the database name can be filled in after
        /// construction.
        /// </summary>
        public string DatabaseName { get; set; }

        public string Version { get; }

        public int? Size { get; }

        public bool? IntegratedSecurity { get; }

        public string ProductVersion { get; }

        public string ProductLevel { get; }

        public string Edition { get; }

        public int? IsIntegratedSecurityOnly { get; }

        public int? FilestreamEffectiveLevel { get; }
    }
}
