/*
 * Selects TTransaction items per DC id from the INHibernateService given to Init; GetTransactions
 * is declared non-null, and GetDCIds returns the ids.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog
{
    public interface ITransactionSelector<TTransaction>
    {
        void Init(INHibernateService hibernateService);

        [NotNull]
        IList<TTransaction> GetTransactions(Guid dcId);

        List<Guid> GetDCIds();
    }
}
