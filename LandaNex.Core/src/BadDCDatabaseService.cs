/*
 * Keeps a stored record of each docflow whose transactions failed to save, with one child record
 * per failed transaction. SaveOrUpdateBadTransactions finds or creates the parent record by
 * docflow id, then finds or creates each transaction's record inside it, writes the exception onto
 * it and saves it. After that it sets the parent's change time, sorts it and saves it. GetSuitable
 * reads parents back by the ids that the transaction manager returns for exceptionTypesToExclude,
 * and RemoveBadDC deletes a parent by docflow id. Dates pass through dateTimeFixer before they are
 * stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.DateTimeTools;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class BadDCDatabaseService : IBadDCDatabaseService
    {
        public BadDCDatabaseService([NotNull] IBadDCInfoManager badDCManager,
                                    [NotNull] IBadTransactionInfoManager badTransactionInfoManager,
                                    [NotNull] IPackageInfoTypeMarkConverter packageInfoTypeMarkConverter,
                                    [NotNull] IDateTimeFixer dateTimeFixer)
        {
            // Each dependency is checked here, so a missing one fails when the service is built
            // and not on the first call.
            this.badDCManager = badDCManager ?? throw new ArgumentNullException(nameof(badDCManager));
            this.badTransactionInfoManager = badTransactionInfoManager ?? throw new ArgumentNullException(nameof(badTransactionInfoManager));
            this.packageInfoTypeMarkConverter = packageInfoTypeMarkConverter ?? throw new ArgumentNullException(nameof(packageInfoTypeMarkConverter));
            this.dateTimeFixer = dateTimeFixer ?? throw new ArgumentNullException(nameof(dateTimeFixer));
        }

        public ICollection<BadDCInfo> GetSuitable()
        {
            // The ids come from the transaction manager, which is given the excluded exception
            // types. Records marked FssPackageInfoMark are then dropped in memory after loading,
            // and ToList turns the result into a collection.
            return badDCManager.Get(badTransactionInfoManager.GetBadDCInfoUniqueIds(exceptionTypesToExclude))
                               .Where(x => x.PackageInfoTypeMark != PackageInfoTypeMark.FssPackageInfoMark)
                               .ToList();
        }

        public void SaveOrUpdateBadTransactions(IAccount account,
                                                LandaNexDocflow docflow,
                                                IDictionary<LandaNexTransaction, DocflowSavingException> transactionToExceptionMap)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            if(docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            if(transactionToExceptionMap == null)
                throw new ArgumentNullException(nameof(transactionToExceptionMap));
            // The parent is found or created and saved before the loop, so every transaction
            // record built below is attached to a parent that has already been stored. An empty
            // map still reaches the timestamp update and save below.
            var badDC = GetOrCreateBadDC(account, docflow);
            foreach(var pair in transactionToExceptionMap)
            {
                // A transaction that already has a record, matched by PackageId, is reused.
                // Repeated failures of the same transaction therefore update one record and do not
                // add duplicates.
                var badTransactionInfo = GetOrCreateBadTransaction(badDC, pair.Key);
                badTransactionInfo.Update(pair.Value);
                badTransactionInfoManager.SaveOrUpdate(badTransactionInfo);
            }
            // The change time is set and the transaction list sorted before the final save, so the
            // stored parent reflects all the updates made in the loop.
            UpdateBadDC(badDC, docflow);
            badDC.Sort();
            badDCManager.SaveOrUpdate(badDC);
        }

        public bool RemoveBadDC(LandaNexDocflow docflow)
        {
            if(docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            // Returns false when no record exists for this docflow id, and true only after a
            // removal.
            var badDC = badDCManager.FindByDCid(docflow.Id);
            if(badDC == null)
                return false;
            badDCManager.Remove(badDC);
            return true;
        }

        private BadDCInfo GetOrCreateBadDC(IAccount account, LandaNexDocflow docflow)
        {
            var inDB = badDCManager.FindByDCid(docflow.Id);
            if(inDB != null)
                return inDB;
            // The type mark comes from the docflow type through the converter. The GFVs are stored
            // as one comma-joined string, for example "a" and "b" become "a,b".
            var badDC = new BadDCInfo(account,
                                      docflow.OrganizationId,
                                      docflow.Id,
                                      packageInfoTypeMarkConverter.ConvertDocflowTypeToPackageInfoTypeMark(docflow.Type),
                                      string.Join(",", docflow.Description.GFVs));
            badDCManager.SaveOrUpdate(badDC);
            return badDC;
        }

        private BadTransactionInfo GetOrCreateBadTransaction(BadDCInfo badDC, LandaNexTransaction transaction)
        {
            // Linear search over the parent's in-memory list, cast to BadTransactionInfo, by
            // transaction id.
            var inBadDC = badDC.BadTransactionInfos.Cast<BadTransactionInfo>().FirstOrDefault(x => x.PackageId == transaction.Id);
            if(inBadDC != null)
                return inBadDC;
            // The creation date passes through GetCorrectForDB before storage. The new record is
            // added to the parent's list and saved right away.
            var badTransactionInfo = new BadTransactionInfo(badDC, transaction.Id, transaction.Type, dateTimeFixer.GetCorrectForDB(transaction.CreationDate));
            badDC.Add(badTransactionInfo);
            badTransactionInfoManager.SaveOrUpdate(badTransactionInfo);
            return badTransactionInfo;
        }

        private void UpdateBadDC(BadDCInfo badDC, LandaNexDocflow docflow)
        {
            badDC.LastChangeDateTimeUTC = dateTimeFixer.GetCorrectForDB(docflow.LastChangeDateTimeUTC);
        }

        /// <summary>
        /// Exception types passed to GetBadDCInfoUniqueIds; currently only
        /// DocflowNotFoundException.
        /// </summary>
        private static readonly Type[] exceptionTypesToExclude =
            {
                typeof(DocflowNotFoundException)
            };

        private readonly IBadDCInfoManager badDCManager;
        private readonly IBadTransactionInfoManager badTransactionInfoManager;
        private readonly IPackageInfoTypeMarkConverter packageInfoTypeMarkConverter;
        private readonly IDateTimeFixer dateTimeFixer;
    }
}
