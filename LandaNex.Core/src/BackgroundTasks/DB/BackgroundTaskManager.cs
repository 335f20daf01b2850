/*
 * Stores and queries background tasks through the NHibernate service, with the count query going
 * through the query manager instead. The batch query returns tasks whose next launch time has
 * passed, highest priority first and, for equal priority, the earliest due first, capped at the
 * batch size. The field descriptors used in these queries are built once and shared.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB
{
    public class BackgroundTaskManager : IBackgroundTaskManager
    {
        public BackgroundTaskManager(
            [NotNull] INHibernateService nHibernateService,
            [NotNull] IQueryManager queryManager)
        {
            this.nHibernateService = nHibernateService ?? throw new ArgumentNullException(nameof(nHibernateService));
            this.queryManager = queryManager ?? throw new ArgumentNullException(nameof(queryManager));
        }

        public void SaveOrUpdate(BackgroundTask task)
        {
            if(task == null)
                throw new ArgumentNullException(nameof(task));

            nHibernateService.SaveOrUpdate(task);
        }

        public void Remove(BackgroundTask task)
        {
            if(task == null)
                throw new ArgumentNullException(nameof(task));

            nHibernateService.Remove(task);
        }

        public BackgroundTask[] GetNextTasksBatch(int batchSize)
        {
            // Example: at 10:00 with batch size 2, tasks (priority 1, due 9:50), (priority 5, due
            // 9:55), (priority 5, due 9:40) and (priority 9, due 10:30) return the two priority-5
            // tasks, 9:40 then 9:55; the 10:30 task is not yet due.
            var query = new SelectObjectListQuery(tableType)
                {
                    WhereExpression = DbExpression.FieldExpression(nextLaunchDateTimeField, SqlOperator.LessOrEqual, DateTime.Now)
                };
            query.SetOrderByFields(
                new LandaNexTuple<Field, OrderByCourse>(priorityField, OrderByCourse.Desc),
                new LandaNexTuple<Field, OrderByCourse>(nextLaunchDateTimeField, OrderByCourse.Asc));
            query.MaxResults = batchSize;

            return nHibernateService.ExecuteQuery<BackgroundTask>(query).ToArray();
        }

        public long Count(Type handlerType)
        {
            if(handlerType == null)
                throw new ArgumentNullException(nameof(handlerType));

            // Matches the handler type's full name, the form stored when a task is created.
            var where = new DbExpression(new FieldExpression(taskHandlerTypeNameField, SqlOperator.Equal, handlerType.FullName));
            return queryManager.SelectCount(new[] { idField }, tableType, where, false);
        }

        public BackgroundTask[] GetByType(Type handlerType)
        {
            if (handlerType == null)
                throw new ArgumentNullException(nameof(handlerType));

            var query = new SelectObjectListQuery(tableType)
                {
                    WhereExpression = new DbExpression(new FieldExpression(taskHandlerTypeNameField, SqlOperator.Equal, handlerType.FullName))
                };
            // Returns every task for the handler, due or not, with no ordering or limit.
            return nHibernateService.ExecuteQuery<BackgroundTask>(query).ToArray();
        }

        private readonly INHibernateService nHibernateService;
        private readonly IQueryManager queryManager;

        private static readonly Type tableType = typeof(BackgroundTask);
        /// <summary>
        /// Field names come from nameof, so renaming a property also renames it in these queries.
        /// </summary>
        private static readonly Field idField = new Field(tableType, nameof(BackgroundTask.Id), typeof(Guid));
        private static readonly Field taskHandlerTypeNameField = new Field(tableType, nameof(BackgroundTask.TaskHandlerTypeName), typeof(string));
        private static readonly Field nextLaunchDateTimeField = new Field(tableType, nameof(BackgroundTask.NextLaunchDateTime), typeof(DateTime));
        private static readonly Field priorityField = new Field(tableType, nameof(BackgroundTask.Priority), typeof(DateTime));
    }
}
