/*
 * Copies the docflow's LastChangeDateTimeUTC onto the DC stored under the job's DCId, after
 * passing it through the date-time fixer meant for the database.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Tools.DateTimeTools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Common
{
    public class UpdateDCLastChangeDateTimeTask<TDC> : Task
        where TDC : IDC
    {
        private readonly IDCManager<TDC> dcManager;
        private readonly IDateTimeFixer dateTimeFixer;

        /// <summary>
        /// Both dependencies are required; a null one throws ArgumentNullException.
        /// </summary>
        public UpdateDCLastChangeDateTimeTask([NotNull] IDCManager<TDC> dcManager, [NotNull] IDateTimeFixer dateTimeFixer)
        {
            if (dcManager == null)
                throw new ArgumentNullException("dcManager");
            if (dateTimeFixer == null)
                throw new ArgumentNullException("dateTimeFixer");
            this.dcManager = dcManager;
            this.dateTimeFixer = dateTimeFixer;
        }

        protected override object DoExecute(IJob job)
        {
            var requestJob = (RequestLandaNexDocflowJobBase)job;
            LandaNexDocflow docflow = requestJob.GetDocflowOrThrowException();
            // GetDC returns the untyped IDC, which is what UpdateLastChangeDateTimeUTC takes here.
            IDC dc = dcManager.GetDC(requestJob.DCId);
            // The raw docflow value is never stored directly; GetCorrectForDB is applied to it
            // first.
            dcManager.UpdateLastChangeDateTimeUTC(dc, dateTimeFixer.GetCorrectForDB(docflow.LastChangeDateTimeUTC));
            return null;
        }
    }
}
