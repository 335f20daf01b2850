/*
 * Stores and queries LandaNexWebEditorTask records through the NHibernate service and the query
 * manager. Saving and removing pass the task straight to INHibernateService after a null check.
 * GetNextTasksBatch builds a query on NextLaunchDateTime and returns up to batchSize tasks that
 * are already due, earliest first. Count counts every row through IQueryManager with no filter.
 * Both dependencies are required at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools;
using DbExpression = TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.DbExpression;

namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks.DB
{
    public class LandaNexWebEditorTaskManager : IKELiteWebEditorTaskManager
    {
        private readonly INHibernateService nHibernateService;
        private readonly IQueryManager queryManager;

        public LandaNexWebEditorTaskManager(
            [NotNull] INHibernateService nHibernateService,
            [NotNull] IQueryManager queryManager)
        {
            if (nHibernateService == null)
                throw new ArgumentNullException(nameof(nHibernateService));
            if (queryManager == null)
                throw new ArgumentNullException(nameof(queryManager));

            this.nHibernateService = nHibernateService;
            this.queryManager = queryManager;
        }

        public void SaveOrUpdate(LandaNexWebEditorTask task)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));

            nHibernateService.SaveOrUpdate(task);
        }

        public void Remove(LandaNexWebEditorTask task)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));

            nHibernateService.Remove(task);
        }

        public LandaNexWebEditorTask[] GetNextTasksBatch(int batchSize)
        {
            // A task is due when its NextLaunchDateTime is at or before the local DateTime.Now,
            // the same clock the task uses to set that field.
            var selectQuery = new SelectObjectListQuery(tableType)
                {
                    WhereExpression = DbExpression.FieldExpression(nextLaunchDateTimeField, SqlOperator.LessOrEqual, DateTime.Now),
                };
            // Ascending order hands out the longest-waiting due tasks first, so tasks pushed later
            // by Postpone come after them.
            selectQuery.SetOrderByFields(new[] {new LandaNexTuple<Field, OrderByCourse>(nextLaunchDateTimeField, OrderByCourse.Asc)});
            // With batchSize 10 and 25 tasks due, only the 10 earliest are returned.
            selectQuery.MaxResults = batchSize;

            // ToArray materializes the results, so the caller gets a fixed snapshot.
            return nHibernateService.ExecuteQuery<LandaNexWebEditorTask>(selectQuery).ToArray();
        }

        public long Count()
        {
            // DbExpression.True applies no filter, so tasks that are not yet due are counted as
            // well.
            return queryManager.SelectCount(new[] {idField}, tableType, DbExpression.True, false);
        }

        /// <summary>
        /// Field names must match the mapped property names of LandaNexWebEditorTask; renaming a
        /// property without updating these strings breaks the queries.
        /// </summary>
        private static readonly Type tableType = typeof(LandaNexWebEditorTask);
        private static readonly Field idField = new Field(tableType, "Id", typeof(Guid));
        private static readonly Field nextLaunchDateTimeField = new Field(tableType, "NextLaunchDateTime", typeof(DateTime));
    }
}
