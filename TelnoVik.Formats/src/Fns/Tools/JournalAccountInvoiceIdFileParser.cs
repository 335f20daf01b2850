/*
 * Parses and formats IdFile strings shaped as prefix, sender id, four-digit code, guid,
 * eight-digit date and repeated guid, joined by underscores. The regex has no A group, so parsed
 * files get an empty A value.
 */
using System;
using System.Text.RegularExpressions;

namespace TelnoVik.Formats.Fns.Tools
{
    internal class JournalAccountInvoiceIdFileParser : IdFileParser
    {
        private static readonly Regex idFileRegex = new Regex(@"^(?<prefix>[^_]+)_(?<senderId>\d{19}|\d{12})_(?<K>\d{4})_(?<guid>.{1,36})_(?<date>\d{8})_(?<guidRepeat>.{1,36})$",
                                                              RegexOptions.Compiled);

        public JournalAccountInvoiceIdFileParser()
            : base(idFileRegex)
        {
        }

        public override string ToString(IdFile idFile)
        {
            // Only 10-digit INN with a 9-digit KPP, or 12-digit INN with no KPP, pass; other INN
            // lengths skip the check, and the output follows the regex order.
            if((idFile.SenderInn.Length == 10 && idFile.SenderKpp.Length != 9) || (idFile.SenderInn.Length == 12 && idFile.SenderKpp.Length != 0))
                throw new InvalidOperationException("Нарушено соотношение длины ИНН и КПП");
            return string.Format(@"{0}_{1}{2}_{3}_{4}_{5}_{6}", idFile.Prefix, idFile.SenderInn, idFile.SenderKpp, idFile.IfnsCode, idFile.Guid, idFile.Date, idFile.Guid2);
        }
    }
}
