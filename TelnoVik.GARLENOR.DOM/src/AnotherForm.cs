using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Xsl;

namespace TelnoVik.GARLENOR.DOM
{
    /// <summary>
    /// Класс, который делает несложные преобразования между XML Транспортки и xml заполненной деклараций или ФУФом соответственно.
    /// </summary>
    public class AnotherForm
    {
        /// <summary>
        /// Метод получения xml заполненной декларации из ФУФа.
        /// </summary>
        /// <param name="fuf">ФУФ формы.</param>
        /// <param name="assemblyName">Имя сборки с схемой формы.</param>
        /// <returns>xml заполненной декларации.</returns>
        public static string GetXml(string fuf, string assemblyName)
        {
            // The flat file is first parsed into the form's own XML tree, then the leaves
            // transform flattens it into the filled declaration XML.
            string domXml = GetDomXml(fuf, assemblyName);
            return TransformXml(domXml, GetTransform("leaves.xslt"));
        }

        /// <summary>
        /// Метод, который получает ФУФ из xml заполненной деклараций.
        /// </summary>
        /// <param name="xml">xml заполненной декларации.</param>
        /// <returns>ФУФ.</returns>
        public static string GetFuf(string xml)
        {
            // Only a transform is needed in this direction; the schema assembly is not loaded.
            return TransformXml(xml, GetTransform("tofuf.xslt"));
        }

        /// <summary>
        /// Метод для получения xml декларации в формате заполненной декларации формата.
        /// </summary>
        /// <param name="fuf">ФУФ формы.</param>
        /// <param name="assemblyName">Сборки схемы формы.</param>
        /// <returns>xml заполненной декларации.</returns>
        private static string GetDomXml(string fuf, string assemblyName)
        {
            var settings = new Settings();
            // The scanner is created by type name, so renaming that scanner class breaks every
            // conversion.
            IScaner scaner = ScanerText.makeScaner("TelnoVik.GARLENOR.DOM.ScanerAllForms", new StringReader(fuf));
            var list = new TokenBuffer(scaner);
            var schemaStore = new SchemaStore(Assembly.LoadFrom(assemblyName));
            LoadResult result = Loader.Load(list, schemaStore.GetSchemaFactory(list, settings), settings, false, true, Category.Syntax);
            return result.DataTree.RootNode.xml;
        }

        /// <summary>
        /// Метод, который получает xslt.
        /// </summary>
        /// <param name="name">Имя xslt.</param>
        /// <returns>XSLT.</returns>
        private static XslCompiledTransform GetTransform(string name)
        {
            var transform = new XslCompiledTransform();
            // The resource name is resolved relative to the namespace of AnotherForm, so the XSLT
            // files must stay embedded beside this class.
            using (Stream xslt = Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(AnotherForm), name))
            {
                transform.Load(new XmlTextReader(xslt));
                return transform;
            }
        }

        /// <summary>
        /// Метод, который преобразовывает xml один в другой.
        /// </summary>
        /// <param name="xml">Исходная xml.</param>
        /// <param name="transform">XSLT.</param>
        /// <returns>Преобразованная xml.</returns>
        private static string TransformXml(string xml, XslCompiledTransform transform)
        {
            var xDoc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading the
            // input.
            xDoc.XmlResolver = null;
            xDoc.Load(new StringReader(xml));

            var mStream = new MemoryStream();
            transform.Transform(xDoc, null, mStream);
            mStream.Flush();
            // The stream must be rewound after the transform wrote to it, or ReadToEnd returns an
            // empty string.
            mStream.Seek(0, SeekOrigin.Begin);
            return new StreamReader(mStream).ReadToEnd();
        }
    }
}
