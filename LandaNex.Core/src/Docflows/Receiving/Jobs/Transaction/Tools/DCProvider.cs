/*
 * Finds the stored circulation for a package or, for an initial transaction, creates an empty one,
 * and refuses otherwise. The V2 request task calls it with the job's IsInitialTransaction answer.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Transaction.TaskActualityDetectors;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Transaction.Tools
{
    public class DCProvider<TDC> : IDCProvider<TDC>
        where TDC : IDC
    {
        public DCProvider([NotNull] IDCManager<TDC> dcManager)
        {
            if (dcManager == null) throw new ArgumentNullException("dcManager");
            this.dcManager = dcManager;
        }

        /// <summary>
        /// An existing circulation is returned whatever isInitialTransaction says. If none exists,
        /// an initial transaction saves an empty circulation dated with the transaction's creation
        /// date; otherwise DocflowSavingException is thrown, naming the transaction type and id and
        /// the circulation type and id.
        /// </summary>
        public TDC GetOrCreateDC(bool isInitialTransaction, [NotNull] PackageInfo packageInfo, [NotNull] LandaNexTransaction transaction)
        {
            if(packageInfo == null) throw new ArgumentNullException("packageInfo");
            if(transaction == null) throw new ArgumentNullException("transaction");
            var dcInBase = dcManager.Find(packageInfo.DCId);
            if(dcInBase != null)
                return dcInBase;
            if(isInitialTransaction)
                return dcManager.SaveEmptyDC(packageInfo.DCId, transaction.CreationDate);
            throw new DocflowSavingException(string.Format("Не смогли сохранить транзакцию '{0}' с идентификатором '{1}' потому, что ДО '{2}' с идентификатором '{3}' отсутствует в БД", transaction.Type, transaction.Id, packageInfo.DCType, packageInfo.DCId), null);
        }

        private readonly IDCManager<TDC> dcManager;
    }
}
