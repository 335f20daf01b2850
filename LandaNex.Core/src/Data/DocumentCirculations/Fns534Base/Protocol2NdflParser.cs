/*
 * Decides whether a 2-NDFL acceptance protocol text is positive by matching known wordings of a
 * processed-count line and a zero-errors line. The AIS3 wording is tried first; the older wordings
 * also require the phrase ФАЙЛ ПРИНЯТ and then accept either of two count and zero-errors pairs.
 */
using System.Text.RegularExpressions;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base
{
    public class Protocol2NdflParser
    {
        public bool IsPositive(string content)
        {
            return
                IsPositiveProtocolFromAIS3(content)
                ||
                IsPositiveProtocolFromAISBefore3(content);
        }

        private bool IsPositiveProtocolFromAIS3(string content)
        {
            var isPositive = IsPositive(content, regexProcessed3, errorsCountIsZero3);
            if(isPositive)
                return true;
            return false;
        }

        private bool IsPositiveProtocolFromAISBefore3(string content)
        {
            if(!content.ContainsIgnoreCase("ФАЙЛ ПРИНЯТ"))
                return false;

            var protocolIsPositive = IsPositive(content, regexProcessed1, errorsCountIsZero1);
            if(protocolIsPositive)
                return true;

            protocolIsPositive = IsPositive(content, regexProcessed2, errorsCountIsZero2);
            if(protocolIsPositive)
                return true;
            return false;
        }

        /// <summary>
        /// Both parts must hold: a count above zero and the matching zero-errors phrase. A protocol
        /// reading КОЛИЧЕСТВО ПРИНЯТЫХ СПРАВОК: 0 fails even with zero errors, since nothing was
        /// accepted.
        /// </summary>
        private bool IsPositive(string content, Regex regexProcessedCount, string zeroErrorsMessage)
        {
            return HasPositiveCount(content, regexProcessedCount) && content.ContainsIgnoreCase(zeroErrorsMessage);
        }

        /// <summary>
        /// Only the first match is read; a count too large for int fails TryParse and counts as not
        /// positive instead of throwing.
        /// </summary>
        private bool HasPositiveCount(string content, Regex regex)
        {
            var match = regex.Match(content);
            if(!match.Success)
                return false;
            int count;
            return int.TryParse(match.Groups["count"].Value, out count) && count > 0;
        }

        private readonly Regex regexProcessed3 = new Regex("КОЛИЧЕСТВО ПРИНЯТЫХ СПРАВОК: (?<count>\\d+)", RegexOptions.IgnoreCase);
        private readonly Regex regexProcessed1 = new Regex("КОЛИЧЕСТВО ОБРАБОТАННЫХ СВЕДЕНИЙ: (?<count>\\d+)", RegexOptions.IgnoreCase);
        private readonly Regex regexProcessed2 = new Regex(@"Количество документов, обработано: (?<count>\d+)", RegexOptions.IgnoreCase);
        private const string errorsCountIsZero3 = "КОЛИЧЕСТВО СПРАВОК С ОШИБКАМИ: 0";
        private const string errorsCountIsZero1 = "КОЛИЧЕСТВО СВЕДЕНИЙ С ОШИБКАМИ: 0";
        private const string errorsCountIsZero2 = "Количество документов с ошибками: 0";
    }
}
