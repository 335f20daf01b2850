/*
 * Persists jobs and their string parameters, which are stored as separate JobParam rows linked by
 * job id. Add saves the job first and then one JobParam per dictionary entry. GetAllParams and
 * GetJobParam read the parameters back, and GetJobs loads every job oldest first and logs the
 * timing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class JobManager : IJobManager
    {
        public JobManager([NotNull] INHibernateService nhibernateService, IQueryManager queryManager)
        {
            this.nhibernateService = nhibernateService;
            this.queryManager = queryManager;
        }

        /// <summary>
        /// Throws ApplicationException when no parameter has exactly this name; among duplicates,
        /// the first one the query returns wins.
        /// </summary>
        public JobParam GetJobParam(Guid jobId, string paramName)
        {
            var jobParam = GetAllParams(jobId).FirstOrDefault(param => param.Parameter == paramName);
            if (jobParam == null)
                throw new ApplicationException("Для задания не найден параметр с именем " + paramName);
            return jobParam;
        }

        public IList<JobParam> GetAllParams(Guid jobId)
        {
            var selectQuery = new SelectObjectListQuery(typeof(JobParam));
            selectQuery.WhereExpression = DbExpression.FieldExpression(JobParam.JobIdField, SqlOperator.Equal, jobId);
            return queryManager.ExecuteQuery<JobParam>(selectQuery);
        }

        public IEnumerable<PersistedDCJob> GetJobs()
        {
            var selectDCJobs = new SelectObjectListQuery(typeof(PersistedDCJob));
            // Ascending CreateTimeField returns jobs in creation order.
            selectDCJobs.SetOrderByFields(new LandaNexTuple<Field, OrderByCourse>(PersistedDCJob.CreateTimeField, OrderByCourse.Asc));
            List<PersistedDCJob> jobs;
            // The query is timed, and the number of jobs loaded is logged afterward.
            using (Performance.Logger("Loading jobs").Measure())
                jobs = nhibernateService.ExecuteQuery<PersistedDCJob>(selectDCJobs);
            Performance.Log($"Loaded {jobs.Count} persisted jobs");
            return jobs;
        }

        /// <summary>
        /// A null dictionary saves the job alone. Parameters are written after the job and
        /// reference it by job.Id.
        /// </summary>
        public void Add(PersistedDCJob job, Dictionary<string, string> jobParams)
        {
            nhibernateService.Save(job);
            if (jobParams == null)
                return;
            foreach (var jobParam in jobParams)
            {
                AddParam(job.Id, jobParam.Key, jobParam.Value);
            }
        }

        public void Remove(PersistedDCJob job)
        {
            // Reloads the job by its runtime type and Id and removes that stored instance; a job
            // that is no longer stored is ignored.
            var jobObj = nhibernateService.Find(job.GetType(), job.Id);
            if (jobObj != null)
                nhibernateService.Remove(jobObj);
        }

        private void AddParam(Guid jobId, string parameter, string value)
        {
            var personParam = new JobParam(jobId, parameter, value);
            nhibernateService.Save(personParam);
        }

        private readonly INHibernateService nhibernateService;
        private readonly IQueryManager queryManager;
    }
}
