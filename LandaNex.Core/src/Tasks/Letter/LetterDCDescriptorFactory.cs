/*
 * Builds LetterDCDescriptor objects for letter circulations. Create first prepares a
 * LetterUnknownTransactionSelector with the NHibernate service, then runs one grouped SQL query
 * through the injected executor. For each row it combines the DC id, send-time nullness, status
 * and confirmation count with the unknown-document transaction values the selector returns for
 * that DC. A new selector is created on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NHibernate;
using NHibernate.Loader.Custom;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter
{
    public class LetterDCDescriptorFactory : ILetterDCDescriptorFactory
    {
        [NotNull]
        private readonly IDCDescriptorQueryExecutor dcDescriptorQueryExecutor;

        public LetterDCDescriptorFactory([NotNull] IDCDescriptorQueryExecutor dcDescriptorQueryExecutor)
        {
            this.dcDescriptorQueryExecutor = dcDescriptorQueryExecutor ?? throw new ArgumentNullException("dcDescriptorQueryExecutor");
        }

        public List<LetterDCDescriptor> Create(INHibernateService hibernateService, IList<PackageInfoDCGroup> packageInfoDcGroups)
        {
            if(hibernateService == null)
                throw new ArgumentNullException("hibernateService");
            if(packageInfoDcGroups == null)
                throw new ArgumentNullException("packageInfoDcGroups");

            var unknownTransactionSelector = new LetterUnknownTransactionSelector();
            // Init receives the session service here, before GetTransactions is called for any
            // row.
            unknownTransactionSelector.Init(hibernateService);

            var queryResult = dcDescriptorQueryExecutor.ExecuteSqlQuery(
                hibernateService,
                letterDCDescriptorSqlRequest,
                packageInfoDcGroups,
                new ScalarReturn(NHibernateUtil.String, "dcId"),
                new ScalarReturn(NHibernateUtil.DateTime, "sendtime"),
                new ScalarReturn(NHibernateUtil.Int32, "status"),
                new ScalarReturn(NHibernateUtil.Int32, "confirmationsCount"));

            var result = new List<LetterDCDescriptor>();
            foreach(object[] descriptorObjects in queryResult)
            {
                var dcId = new Guid((string)descriptorObjects[0]);
                var sendTimeIsNull = descriptorObjects[1] == null;
                var status = (LetterDCStatus)descriptorObjects[2];
                var confirmationsCount = (int)descriptorObjects[3];
                // ToArray materialises the selector's sequence, so the descriptor holds a fixed
                // array.
                var unknownTransactions = unknownTransactionSelector.GetTransactions(dcId).ToArray();
                result.Add(new LetterDCDescriptor(dcId, sendTimeIsNull, status, confirmationsCount > 0, unknownTransactions));
            }

            return result;
        }

        /// <summary>
        /// confirmationsCount adds 1 for each LetterConfirmationDocument in the circulation. A DC
        /// with three documents, two of them confirmations, yields 2 and so
        /// ContainsConfirmationDocument true. Circulations with no documents fall out of the inner
        /// join.
        /// </summary>
        private static readonly string letterDCDescriptorSqlRequest = @"
select
	dc.id as dcId,
	max(dc.sendtime) as sendtime,
	max(dc.status) as status,
	sum(case when docs.documenttype  = 'LetterConfirmationDocument' then 1 else 0 end) as confirmationsCount
from dcs dc
inner join documents docs on (docs.dcid = dc.id and dc.dctype = '" + DCDiscriminators.LetterDC + @"')
where {0}
group by dc.id";
    }


    /// <summary>
    /// base(s =&gt; s) passes each transactionValue through unchanged as the string result.
    /// </summary>
    internal class LetterUnknownTransactionSelector : TransactionSelector<string>
    {
        public LetterUnknownTransactionSelector() : base(s => s)
        {
        }

        protected override string SqlRequest
        {
            get
            {
                // Unlike the descriptor query, this has no {0} condition. It selects the
                // transaction type of every LetterUnknownDocument across all letter circulations,
                // keyed by dcId.
                return string.Format(@"
select
dc.Id as dcId, doc.Letter_TransactionType as transactionValue
from dcs dc
join documents doc on (doc.DCId = dc.id and doc.documenttype = '{0}')
where dc.dctype = '{1}'", "LetterUnknownDocument", DCDiscriminators.LetterDC);
            }
        }
    }
}
