/*
 * Checks that the transaction-name provider factory, given a docflow of type PfrReport, returns a
 * provider whose caption for the PfrReport report transaction is the expected text.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using Xunit;

namespace LandaNex.Core.Tests
{
    public class UserInterfaceTransactionNameProviderFactoryTests
    {
        /// <summary>The transactions of a pension report docflow get their captions from the pension provider.</summary>
        [Fact]
        public void APensionReportDocflowGetsItsTransactionCaptions()
        {
            // Only Type is set on the docflow.
            var provider = new UserInterfaceTransactionNameProviderFactory().CreateFor(new LandaNexDocflow {Type = DocflowType.PfrReport});
            Assert.Equal("Сведения ПФР", provider.Get(TransactionType.PfrReport.Report));
        }
    }
}
