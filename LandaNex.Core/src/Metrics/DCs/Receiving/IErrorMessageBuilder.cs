/*
 * Produces one non-null error text from a map of transactions to the DocflowSavingException each
 * raised, using the given provider to turn transactions into the names shown to users.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving
{
    public interface IErrorMessageBuilder
    {
        [NotNull]
        string Build([NotNull] IDictionary<LandaNexTransaction, DocflowSavingException> map, [NotNull] IUserInterfaceTransactionNameProvider userInterfaceTransactionNameProvider);
    }
}
