/*
 * Holds the result of Loader.Load: the filled tree, the document properties and the log. After a
 * syntax failure only the log is set, and the other two are null.
 */
using TelnoVik.GARLENOR.DOM;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
    public class Ndfl2LoadResult
    {
        internal Ndfl2LoadResult(DataTree dataTree, PropertiesCollection propertiesCollection, ErrorLog errorLog)
        {
            DataTree = dataTree;
            PropertiesCollection = propertiesCollection;
            ErrorLog = errorLog;
        }

        public DataTree DataTree { get; private set; }
        public PropertiesCollection PropertiesCollection { get; private set; }
        public ErrorLog ErrorLog { get; private set; }
    }
}
