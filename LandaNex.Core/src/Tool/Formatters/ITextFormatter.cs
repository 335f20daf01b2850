/*
 * Formats text read from a Stream and returns it as a string.
 */
using System.IO;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Formatters
{
    public interface ITextFormatter
    {
        string Format(Stream content);
    }
}
