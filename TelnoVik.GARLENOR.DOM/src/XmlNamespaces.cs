/*
 * Holds the namespace URIs of the data, format, system types and statistics schemas plus XML
 * Schema, and a shared XmlNamespaceManager for XPath queries over them.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
    public class XmlNamespaces
    {
        public const string DataSchema = "http://www.reporting.example/schema/dom/data";
        public const string FormatSchema = "http://www.reporting.example/schema/dom/format";
        public const string TypesSysSchema = "http://www.reporting.example/schema/dom/types/system";
        public const string StatisticsSchema = "http://www.reporting.example/schema/dom/statistics";
        public const string Xsd = "http://www.w3.org/2001/XMLSchema";

        private static XmlNamespaceManager namespaceManager;
        public static XmlNamespaceManager NamespaceManager
        {
            get
            {
                // Built on first access with the prefixes stat, data, format, sys and xsd, then
                // cached in the static field, so every caller gets the same instance.
                if(namespaceManager == null)
                {
                    var nsmgr = new XmlNamespaceManager(new NameTable());
                    nsmgr.AddNamespace("stat", StatisticsSchema);
                    nsmgr.AddNamespace("data", DataSchema);
                    nsmgr.AddNamespace("format", FormatSchema);
                    nsmgr.AddNamespace("sys", TypesSysSchema);
                    nsmgr.AddNamespace("xsd", Xsd);
                    namespaceManager = nsmgr;
                }
                return namespaceManager;
            }
        }
    }
}
