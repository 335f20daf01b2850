/*
 * Loads the DataTree format description that matches a document's reporting year, from an embedded
 * resource named TelnoVik.GARLENOR.Forms.Ndfl2.<schema name>.format.xml.
 */
using System.IO;
using System.Reflection;
using System.Xml;

using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
    internal class SchemaLoader
    {
        public Schema LoadSchemaFromResources(Ndfl2Document ndfl2Document)
        {
            string schemaName = GetNdfl2SchemaName(ndfl2Document);
            Assembly assembly = GetType().Assembly;
            using (Stream stream = assembly.GetManifestResourceStream("TelnoVik.GARLENOR.Forms.Ndfl2." + schemaName + ".format.xml"))
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.Load(stream);
                return new Schema(xmlDocument.DocumentElement, schemaName);
            }
        }

        private string GetNdfl2SchemaName(Ndfl2Document ndfl2Document)
        {
            // Only year 2005 selects the 2005 format. Every other year, including 0 from an
            // unreadable ГодДох, uses the 2006 format.
            return ndfl2Document.ReportingYear == 2005 ? "2-НДФЛ 2005" : "2-НДФЛ 2006";
        }
    }
}
