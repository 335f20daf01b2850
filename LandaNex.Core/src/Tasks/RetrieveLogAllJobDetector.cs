/*
 * Marks job classes with an attribute and reports whether a job's runtime type carries it, so
 * callers can treat such jobs as retrieve-all-log jobs.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class RetrieveLogAllJobAttribute : Attribute
    {
    }

    public class RetrieveLogAllJobDetector : IRetrieveLogAllJobDetector
    {
        #region Implementation of IRetrieveLogAllJobDetector

        public bool IsRetrieveLogAll(IJob job)
        {
            return job.GetType().FindSingleAttribute<RetrieveLogAllJobAttribute>(true) != null;
        }

        #endregion
    }
}
