/*
 * Renders an IdFile as Prefix_[MriCode_]IfnsCode_InnKpp_Date_Guid and drops the MriCode segment
 * when it is empty. The class hands its regex to the base parser for matching.
 */
using System;
using System.Text.RegularExpressions;

namespace TelnoVik.Formats.Fns.Tools
{
    internal class DefaultIdFileParser : IdFileParser
    {
        public DefaultIdFileParser() : base(idFileRegex) { }

        public override string ToString(IdFile idFile)
        {
            // A 10-digit INN needs a 9-character KPP and a 12-digit INN needs an empty one; any
            // other mix throws before a string is built.
            if (idFile.SenderInn.Length == 10 && idFile.SenderKpp.Length != 9
                || idFile.SenderInn.Length == 12 && idFile.SenderKpp.Length != 0)
                throw new InvalidOperationException(
                    $"Нарушено соотношение длины ИНН и КПП. ИНН: {idFile.SenderInn}, КПП: {idFile.SenderKpp}");

            return string.IsNullOrEmpty(idFile.MriCode)
                ? $"{idFile.Prefix}_{idFile.IfnsCode}_{idFile.SenderInn}{idFile.SenderKpp}_{idFile.Date}_{idFile.Guid}"
                : $"{idFile.Prefix}_{idFile.MriCode}_{idFile.IfnsCode}_{idFile.SenderInn}{idFile.SenderKpp}_{idFile.Date}_{idFile.Guid}";
        }

        private static readonly Regex idFileRegex = new Regex(@"^(?<prefix>[^_]+_[^_]+)_((?<A>\d{4})_)?(?<K>\d{4})_(?<senderId>\d{10}[0-9A-Fa-f]{9}|\d{12})_(?<date>\d{8})_(?<guid>.{1,36})$", RegexOptions.Compiled);
    }
}
