/*
 * Base for jobs bound to one document circulation, named by the DCId that subclasses supply. GetDC
 * and FindDC look that id up through the DC manager and cast the result to the requested type.
 * After the subclass's tasks, this class appends tasks to move the circulation out of the archive
 * and to update it in the UI.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public abstract class DCJob : Job, IDCJob
    {
        public abstract Guid DCId { get; }

        protected DCJob(JobType jobType, [CanBeNull] IAccount account)
            : base(jobType, account)
        {
        }

        public TDC GetDC<TDC>(IDCManager dcManager) where TDC : IDC
        {
            // The cast throws InvalidCastException if the stored circulation is not a TDC.
            return (TDC)dcManager.GetDC(DCId);
        }

        public TDC FindDC<TDC>(IDCManager dcManager) where TDC : IDC
        {
            return (TDC)dcManager.FindDC(DCId);
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            yield return typeof(MoveDCFromArchiveTask);
            yield return typeof(UpdateDCInUITask);
        }
    }
}
