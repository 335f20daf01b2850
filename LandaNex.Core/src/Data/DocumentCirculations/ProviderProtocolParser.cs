/*
 * Turns a provider's XML error-log stream into a LandaNexProviderProtocol. The log is
 * deserialized, reduced to an overall check result, and rendered as HTML, with messages grouped
 * per document.
 */
using System;
using System.IO;
using System.Linq;

using TelnoVik.GARLENOR.DOM;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    internal class ProviderProtocolParser
    {
        [NotNull]
        public LandaNexProviderProtocol Create([NotNull] Stream content)
        {
            if (content == null)
                throw new ArgumentNullException("content");

            var errorLog = ProviderProtocolErrorLog.Deserialize(content);
            return Create(errorLog);
        }

        private static LandaNexProviderProtocol Create(ProviderProtocolErrorLog log)
        {
            // A null log returned from deserialization is reported as ArgumentNullException rather
            // than turned into an empty protocol.
            if (log == null)
                throw new ArgumentNullException("log");

            //определяем финальный статус проверки
            LandaNexCheckResult checkResult = CalculateCheckResult(log);

            //генерируем html
            var textFormatter = new ProviderProtocolTextFormatter(log, true);
            // Passing true groups the messages under per-document blocks, which get headings when
            // there is more than one document.
            string text = textFormatter.FormatText();

            return new LandaNexProviderProtocol(checkResult, text);
        }

        /// <summary>
        /// The most severe level wins: one error gives Error even with warnings present; an empty log
        /// gives OK.
        /// </summary>
        private static LandaNexCheckResult CalculateCheckResult(ProviderProtocolErrorLog log)
        {
            if (log.Any(e => e.Level == ErrorLevel.Error))
                return LandaNexCheckResult.Error;

            if (log.Any(e => e.Level == ErrorLevel.Warning))
                return LandaNexCheckResult.Warning;

            return LandaNexCheckResult.OK;
        }
    }
}
