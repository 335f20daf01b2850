/*
 * Dual COM interface for a collection of jobs with one active job. Each action on the active job,
 * or on a given job, is paired with a Can... test, and executing the active job returns a
 * _MNSReportDC.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Tasks
{
    [Guid("7AD5C41F-9B68-40a7-B0A9-975B1F05CAE4")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [OldCOMType]
    public interface _JobExecuter
    {
        Boolean HasUnexecutedJob();

        void PrepareStart();
        void PrepareFinish();

        Boolean CanExecuteActiveJob();
        _MNSReportDC ExecuteActiveJob();

        Boolean CanSkipActiveJob();
        void SkipActiveJob();

        Boolean CanCancelActiveJob();
        void CancelActiveJob();

        Boolean CanCancelJob(_Job job);
        void CancelJob(_Job job);
        /// <summary>
        /// This overload adds a removeImmediate flag; the one-argument form leaves that choice to
        /// the implementation.
        /// </summary>
        void CancelJob(_Job job, Boolean removeImmediate);

        ICollection Jobs { get; }
        _Job ActiveJob { get; }
    }
}
