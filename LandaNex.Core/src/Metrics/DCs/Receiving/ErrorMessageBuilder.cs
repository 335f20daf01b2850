/*
 * Builds user-facing text about documents that could not be received, from a map of failed
 * transactions to their saving exceptions. A header line states how many failed. Each transaction
 * then gets its interface name followed by its trimmed exception message. A blank line follows the
 * header and every entry.
 */
using System;
using System.Collections.Generic;
using System.Text;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Tools.Text;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving
{
    public class ErrorMessageBuilder : IErrorMessageBuilder
    {
        public ErrorMessageBuilder([NotNull]IWordDecliner wordDecliner)
        {
            this.wordDecliner = wordDecliner ?? throw new ArgumentNullException(nameof(wordDecliner));
        }

        public string Build(IDictionary<LandaNexTransaction, DocflowSavingException> map, IUserInterfaceTransactionNameProvider userInterfaceTransactionNameProvider)
        {
            if (map == null)
                throw new ArgumentNullException(nameof(map));
            if (userInterfaceTransactionNameProvider == null)
                throw new ArgumentNullException(nameof(userInterfaceTransactionNameProvider));
            var stringBuilder = new StringBuilder();
            // The count is the number of map entries, and the decliner gets the word stem and
            // three endings so it can pick the form that agrees with that count.
            stringBuilder.AppendLine($"Не удалось получить {map.Count} {wordDecliner.GetSuitable("документ", map.Count, "", "а", "ов")}.");
            stringBuilder.AppendLine();
            foreach (var pair in map)
            {
                stringBuilder.AppendLine(userInterfaceTransactionNameProvider.Get(pair.Key.Type) + " - " + pair.Value.Message.Trim());
                stringBuilder.AppendLine();
            }
            return stringBuilder.ToString();
        }

        private readonly IWordDecliner wordDecliner;
    }
}
