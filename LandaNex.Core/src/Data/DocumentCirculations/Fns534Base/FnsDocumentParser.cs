/*
 * Reads the ИдФайл attribute of the first Файл element with a forward-only reader, without loading
 * the whole XML document.
 */
using System.Xml;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base
{
    public class FnsDocumentParser : IFnsDocumentParser
    {
        public string GetIdFile(IData data)
        {
            using (var dataStream = data.GetStream())
            {
                using (var xmlReader = new XmlTextReader(dataStream))
                {
                    // Stops the reader from resolving external resources, such as DTDs, that the
                    // input references.
                    xmlReader.XmlResolver = null;
                    xmlReader.ReadToFollowing("Файл");
                    return xmlReader.GetAttribute("ИдФайл");
                }
            }
        }
    }
}
