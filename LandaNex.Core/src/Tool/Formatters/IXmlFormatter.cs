/*
 * A contract for turning the content of a stream into a string.
 */
using System.IO;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Formatters
{
    public interface IXmlFormatter
    {
        string Format(Stream content);
    }
}
