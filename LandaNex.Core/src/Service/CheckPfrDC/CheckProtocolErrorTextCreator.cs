/*
 * Turns the error entries of a check result into one message for the user. Only protocols with a
 * non-empty ErrorCode count. Those without a BunchId are listed first, one line each. The rest are
 * grouped by BunchId under the matching bunch's description and indented by a tab. Each line shows
 * the error text and the user-friendly name of the checking program for the protocol's type. An
 * empty string means no errors were found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    public class CheckProtocolErrorTextCreator : ICheckProtocolErrorTextCreator
    {
        /// <summary>
        /// Holds fixed texts for codes 412, 413 and 415. Any other code falls back to the
        /// protocol's CustomMessage, or to a generic text that contains the code.
        /// </summary>
        private readonly IDictionary<string, string> errors = new Dictionary<string, string>
        {
            {"412", "Совместная проверка с остальными пачками комплекта невозможна"},
            {"413", "Слишком большой файл"},
            {"415", "Проверка отчета данной формы не поддерживается"}
        };

        public string CreateErrorText(IPFRReportDC dc, CheckProtocolCollection protocolCollection)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            if(protocolCollection == null)
                throw new ArgumentNullException(nameof(protocolCollection));
            var sb = new StringBuilder();
            DescribeOrphanProtocols(protocolCollection, sb);
            DescribeProtocolsWithParentBunches(dc, protocolCollection, sb);
            // The heading is added only when something was written, so a result with no error
            // codes yields string.Empty rather than a bare heading.
            if(sb.Length != 0)
                return "При проверке комплекта на сервере произошли ошибки:\n" + sb;
            return string.Empty;
        }

        private void DescribeOrphanProtocols(CheckProtocolCollection protocolCollection, StringBuilder stringBuilder)
        {
            var orphanProtocols = protocolCollection.Protocols.Where(
                protocol => string.IsNullOrEmpty(protocol.BunchId) && !string.IsNullOrEmpty(protocol.ErrorCode));
            DescribeErrorsFromProtocols(orphanProtocols, stringBuilder, "- {0} ({1})");
        }

        private void DescribeProtocolsWithParentBunches(IPFRReportDC dc, CheckProtocolCollection protocolCollection, StringBuilder stringBuilder)
        {
            var bunchIdToProtocols =
                protocolCollection.Protocols.Where(
                    protocol => !string.IsNullOrEmpty(protocol.BunchId) && !string.IsNullOrEmpty(protocol.ErrorCode)).GroupBy(protocol => protocol.BunchId);
            foreach(var idToProtocol in bunchIdToProtocols)
            {
                string bunchId = idToProtocol.Key;
                var pfrBunchDocument = FindPfrBunch(dc, bunchId);
                // A BunchId that matches no bunch of the report still has its errors listed, under
                // a fixed unknown-bunch label.
                string bunchDescription = pfrBunchDocument != null ? pfrBunchDocument.Description : "Неизвестная пачка";
                stringBuilder.AppendLine(bunchDescription + ": ");
                DescribeErrorsFromProtocols(idToProtocol, stringBuilder, "\t- {0} ({1})");
            }
        }

        private void DescribeErrorsFromProtocols(IEnumerable<CheckProtocol> protocols, StringBuilder stringBuilder, string format)
        {
            foreach(CheckProtocol protocol in protocols)
            {
                string errorText = GetErrorText(protocol);
                stringBuilder.AppendFormat(format, errorText, CheckProgramDefaults.GetFor(protocol.ProtocolType).UserFriendlyName);
                stringBuilder.AppendLine();
            }
        }

        private string GetErrorText(CheckProtocol protocol)
        {
            string errorText;
            // For example, code 413 uses its fixed text even when CustomMessage is set. Code 500
            // with no CustomMessage gives the generic text with 500 in parentheses.
            if(!errors.TryGetValue(protocol.ErrorCode, out errorText))
                errorText = string.IsNullOrEmpty(protocol.CustomMessage) ? "неизвестная ошибка (код " + protocol.ErrorCode + ")" : protocol.CustomMessage;

            return errorText;
        }

        private IPFRBunchDocument FindPfrBunch(IPFRReportDC dc, string id)
        {
            // Matches ids by the same ToNumericString form used when the package was built; the
            // first match wins.
            return dc.GetBunches().FirstOrDefault(bunch => bunch.Id.ToNumericString() == id);
        }
    }
}
