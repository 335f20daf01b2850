/*
 * Answers whether transactions exist, given an INHibernateService, an account and the package
 * groups passed to Init; one check takes a PackageInfo, the other takes a DC id with a transaction
 * name.
 */
using KE.API.ExternDocflowServiceV2.TransportObjects;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog
{
    public interface ITransactionsExistence
    {
        void Init(INHibernateService hibernateService, IAccount account, IList<PackageInfoDCGroup> packageInfoDcGroups);
        bool Contains(PackageInfo packageInfo);
        bool ContainsValid(Guid dcId, string transactionName);
    }
}
