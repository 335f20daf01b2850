/*
 * String tags naming the format of a content item: two Plain variants, markup, document,
 * spreadsheet and PDF kinds, and an Unknown fallback for anything else.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Constants
{
    [ComVisible(false)]
    public static class ContentTypeConstants
    {
        public const string Plain1251 = "Plain1251";
        public const string Plain866 = "Plain866";
        public const string Xml = "Xml";
        public const string Html = "Html";
        public const string Doc = "Doc";
        public const string Rtf = "Rtf";
        public const string Pdf = "Pdf";
        public const string Xls = "Xls";
        public const string Unknown = "Unknown";
    }
}
