/*
 * Saves, finds and removes AsyncTask rows through NHibernate. Create builds a task with a new Id
 * and the current time, then saves it at once. Both lookups build a select over AsyncTask filtered
 * by an association id from AsyncTask.DBFields. FindFor asks the query manager for one match per
 * IDC, while FindAllFor runs the full query for an account through the NHibernate service.
 */
using System;
using System.Collections.ObjectModel;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

namespace TelnoVik.GARLENOR.LandaNex.Core.AsyncTasks
{
    public class AsyncTasksManager : IAsyncTasksManager
    {
        public AsyncTasksManager(INHibernateService hibernateService, IQueryManager queryManager)
        {
            this.hibernateService = hibernateService;
            this.queryManager = queryManager;
        }

        public AsyncTask Create(IAccount account, IDC dc, Guid taskId)
        {
            var asyncTask = new AsyncTask(account, dc, taskId);
            hibernateService.Save(asyncTask);
            return asyncTask;
        }

        /// <summary>
        /// A null dc throws NullReferenceException at dc.Id. If several tasks share the dc, the
        /// query sets no order, so which one comes back is up to the query manager.
        /// </summary>
        public AsyncTask FindFor(IDC dc)
        {
            var query = new SelectObjectListQuery(typeof(AsyncTask));
            query.WhereExpression = DbExpression.FieldExpression(AsyncTask.DBFields.DCIdField, SqlOperator.Equal, dc.Id);
            return queryManager.FirstOrDefault<AsyncTask>(query);
        }

        public ReadOnlyCollection<AsyncTask> FindAllFor(IAccount account)
        {
            var query = new SelectObjectListQuery(typeof(AsyncTask));
            query.WhereExpression = DbExpression.FieldExpression(AsyncTask.DBFields.AccountIdField, SqlOperator.Equal, account.Id);
            // ReadOnlyCollection wraps the query result instead of copying it, so callers can't
            // add or remove items through the returned collection.
            return new ReadOnlyCollection<AsyncTask>(hibernateService.ExecuteQuery<AsyncTask>(query));
        }

        public void Remove(AsyncTask asyncTask)
        {
            hibernateService.Remove(asyncTask);
        }

        private readonly INHibernateService hibernateService;
        private readonly IQueryManager queryManager;
    }
}
