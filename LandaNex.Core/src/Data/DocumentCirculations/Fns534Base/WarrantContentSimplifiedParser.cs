/*
 * Extracts the file identifier and KND code from a warrant XML during construction and exposes
 * them as properties. Errors are logged and swallowed, so callers must expect either property to
 * be null.
 */
using System.IO;
using System.Xml.XPath;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base
{
    internal class WarrantContentSimplifiedParser : IWarrantContentParser
    {
        public WarrantContentSimplifiedParser([NotNull] byte[] warrantContent)
            : this(warrantContent.AsMemoryStream())
        {
        }

        public WarrantContentSimplifiedParser(Stream contentStream)
        {
            Parse(contentStream);
        }

        public string FileName { get; private set; }
        public string Knd { get; private set; }

        private void Parse(Stream contentStream)
        {
            try
            {
                var xpathDoc = new XPathDocument(contentStream);
                var xpathNav = xpathDoc.CreateNavigator();

                // A missing node makes Value throw. Values are assigned in order, so a missing
                // @КНД leaves both Knd and FileName null.
                var idFile = xpathNav.SelectSingleNode("/Файл/@ИдФайл").Value;
                Knd = xpathNav.SelectSingleNode("/Файл/Документ/@КНД").Value;
                // For example, an ИдФайл of "ABC" gives a FileName of "ABC.xml".
                FileName = idFile + ".xml";
            }
            catch (System.Exception ex)
            {
                log.Error("При разборе сообщения о доверенности/представительстве произошла ошибка.", ex);
            }
        }

        private static readonly ILog log = LogManager.GetLogger(string.Empty);
    }
}
