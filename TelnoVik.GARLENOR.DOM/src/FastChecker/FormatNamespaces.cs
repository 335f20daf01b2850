/*
 * Holds the namespace URIs used by the format-description XML and one shared XmlNamespaceManager
 * that binds them to the prefixes f, le and ft. The XPath queries in FormatDescription and
 * ValueChecker rely on these prefixes. The manager is created on first access and reused after
 * that.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM.FastChecker
{
    public class FormatNamespaces
    {
        private static XmlNamespaceManager namespaceManager;
        public const string FormatNamespace = "http://www.kontur-extern.ru/schema/форматы/реквизиты_налоговой_отчётности_3.0";
        public const string LogicExprNamespace = "http://www.kontur-extern.ru/schema/логическое_выражение";
        public const string InputFormatNamespace = "http://www.kontur-extern.ru/schema/формат_ввода";

        public static XmlNamespaceManager NamespaceManager
        {
            get
            {
                if (namespaceManager == null)
                {
                    // The static field is assigned only after all three prefixes are added to the
                    // local manager.
                    var tmpNamespaceManager = new XmlNamespaceManager(new NameTable());
                    tmpNamespaceManager.AddNamespace("f", FormatNamespace);
                    tmpNamespaceManager.AddNamespace("le", LogicExprNamespace);
                    tmpNamespaceManager.AddNamespace("ft", InputFormatNamespace);
                    namespaceManager = tmpNamespaceManager;
                }
                return namespaceManager;
            }
        }		
    }
}
