/*
 * Variant of the statistics report send job for circulations that may be sent with errors. It
 * replaces the CanSend rule with the circulation's CanSendWithErrors flag and inherits everything
 * else from SendStatReportJob.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat
{
    internal class SendStatReportWithCheckErrorsJob : SendStatReportJob
    {
        public SendStatReportWithCheckErrorsJob([NotNull] IStatReportDC dc)
            : base(dc)
        {
        }

        public SendStatReportWithCheckErrorsJob([NotNull] IStatReportDC dc, [CanBeNull] IJobManager jobManager)
            : base(dc, jobManager)
        {
        }

        [OnlyForNHibernate]
        protected SendStatReportWithCheckErrorsJob()
        {
        }

        protected override bool CanSend(IDC dc)
        {
            return dc.CanSendWithErrors;
        }
    }
}
