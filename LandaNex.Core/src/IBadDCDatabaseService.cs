/*
 * Declares storage for BadDCInfo records: reading suitable ones, saving or updating the bad
 * transactions of one docflow for an account from a map pairing each transaction with a
 * DocflowSavingException, and removing a docflow's record with a bool result.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public interface IBadDCDatabaseService
    {
        [NotNull]
        ICollection<BadDCInfo> GetSuitable();

        void SaveOrUpdateBadTransactions(
            [NotNull] IAccount account,
            [NotNull] LandaNexDocflow docflow,
            [NotNull] IDictionary<LandaNexTransaction, DocflowSavingException> transactionToExceptionMap
            );

        bool RemoveBadDC([NotNull] LandaNexDocflow docflow);
    }
}
