/*
 * Replaces every occurrence of the code "ПризПеридОтч" with "ПризПериодОтч"; all other text is
 * returned unchanged.
 */
namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL
{
    internal static class KnownFormatErrors
    {
        public static string FixFnsFormat(string sourceContent)
        {
            sourceContent = sourceContent.Replace("ПризПеридОтч", "ПризПериодОтч");
            return sourceContent;
        }
    }
}
