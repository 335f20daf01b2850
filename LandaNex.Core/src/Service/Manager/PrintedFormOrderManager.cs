/*
 * Persists and looks up print orders through two services. The NHibernate service handles saving,
 * status updates, removal and the account query, while the query manager serves the lookups by
 * order id and by document. Create records a new order in the Executing state for an account, a dc
 * and a document. SetStatus changes the status later by id, GetExecutingAndCompleted lists an
 * account's active or finished orders, and RemoveAllForDocument deletes every order tied to a
 * document.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class PrintedFormOrderManager : IPrintedFormOrderManager
    {
        /// <summary>
        /// Both services are required here, so the other methods use them without null checks.
        /// </summary>
        public PrintedFormOrderManager([NotNull] INHibernateService hibernateService, [NotNull] IQueryManager queryManager)
        {
            if (hibernateService == null) throw new ArgumentNullException("hibernateService");
            if (queryManager == null) throw new ArgumentNullException("queryManager");
            this.hibernateService = hibernateService;
            this.queryManager = queryManager;
        }

        /// <summary>
        /// Only the document's Id is stored on the order, and every new order starts as Executing.
        /// </summary>
        public PrintedFormOrder Create(Guid taskId, IAccount account, IDC dc, IDocument document)
        {
            if (account == null) throw new ArgumentNullException("account");
            if (dc == null) throw new ArgumentNullException("dc");
            if (document == null) throw new ArgumentNullException("document");
            var printedFormOrder = new PrintedFormOrder(taskId, PrintStatus.Executing, account, dc, document.Id);
            hibernateService.Save(printedFormOrder);
            return printedFormOrder;
        }

        public PrintedFormOrder Find(Guid orderId)
        {
            var query = new SelectObjectListQuery(typeof(PrintedFormOrder))
                {
                    WhereExpression = DbExpression.FieldExpression(PrintedFormOrder.IdField, SqlOperator.Equal, orderId),
                };
            return queryManager.FirstOrDefault<PrintedFormOrder>(query);
        }

        /// <summary>
        /// The status is written by an update query filtered on the id, so the order is never
        /// loaded as an object.
        /// </summary>
        public void SetStatus(Guid orderId, PrintStatus printStatus)
        {
            var condition = DbExpression.FieldExpression(PrintedFormOrder.IdField, SqlOperator.Equal, orderId);
            var updateQuery = new UpdateQuery(typeof(PrintedFormOrder)) { WhereExpression = condition };
            updateQuery.SetField(new UpdateQuery.UpdateFieldValueData(PrintedFormOrder.StatusField, printStatus));
            hibernateService.ExecuteQuery<object>(updateQuery);
        }

        public IList<PrintedFormOrder> GetExecutingAndCompleted(IAccount account)
        {
            if (account == null) throw new ArgumentNullException("account");
            var query = new SelectObjectListQuery(typeof(PrintedFormOrder));
            var userExpr = DbExpression.FieldExpression(PrintedFormOrder.AccountIdField, SqlOperator.Equal, account.Id);
            // Only Executing and Completed orders match; orders in any other status are left out.
            var statusesExpr = DbExpression.InExpression(
                PrintedFormOrder.StatusField,
                new[]
                    {
                        PrintStatus.Executing,
                        PrintStatus.Completed,
                    });
            // An order must belong to the account and have one of the listed statuses.
            query.WhereExpression = DbExpression.LogicExpression(LogicOperator.And, userExpr, statusesExpr);
            return hibernateService.ExecuteQuery<PrintedFormOrder>(query);
        }

        public IList<PrintedFormOrder> GetAllForDocument(IDocument document)
        {
            if (document == null) throw new ArgumentNullException("document");
            var query = new SelectObjectListQuery(typeof(PrintedFormOrder));
            query.WhereExpression = DbExpression.FieldExpression(
                PrintedFormOrder.ParentDocumentIdField, SqlOperator.Equal, document.Id);
            return queryManager.ExecuteQuery<PrintedFormOrder>(query);
        }

        /// <summary>
        /// The matching orders are loaded first and then removed one at a time through the
        /// NHibernate service.
        /// </summary>
        public void RemoveAllForDocument(IDocument document)
        {
            if (document == null) throw new ArgumentNullException("document");
            var list = GetAllForDocument(document);
            foreach (var printedFormOrder in list)
            {
                hibernateService.Remove(printedFormOrder);
            }
        }

        private readonly INHibernateService hibernateService;
        private readonly IQueryManager queryManager;
    }
}
