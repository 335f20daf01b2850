/*
 * Formats a document's content may have: plain text in code pages 1251 or 866 or in UTF-8, markup,
 * office files, PDF, or Unknown.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public enum ContentType
    {
        Plain1251,
        Plain866,
        Xml,
        Html,
        Unknown,
        Doc,
        Rtf,
        Pdf,
        Xls,
        PlainUTF8
    }
}
