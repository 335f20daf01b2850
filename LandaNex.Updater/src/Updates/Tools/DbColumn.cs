/*
 * Pairs a table name with a column name to identify one column.
 */
namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.Tools
{
    public class DbColumn
    {
        public string TableName { get; set; }
        public string ColumnName { get; set; }
    }
}
