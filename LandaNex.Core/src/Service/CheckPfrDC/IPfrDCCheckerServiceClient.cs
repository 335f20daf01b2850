/*
 * Internal client for one check session: BeginSession returns a PfrDCCheckInfo that every other
 * call takes, so that call has to come first.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    using TelnoVik.GARLENOR.Cryptography;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

    internal interface IPfrDCCheckerServiceClient
    {
        [NotNull]
        PfrDCCheckInfo BeginSession([NotNull] string sessionId, Certificate certificate, ICrypt crypt);

        CheckPfrDCStatus GetCheckStatus([NotNull] PfrDCCheckInfo checkInfo);

        void StartCheck([NotNull] PfrDCCheckInfo checkInfo, [NotNull] IPFRReportDC dc);
        /// <summary>
        /// The timeouts arrive as an IEnumerable&lt;int&gt;, like the sequence
        /// ICheckPfrBunchesTimoutsGenerator.GetTimeouts returns.
        /// </summary>
        void WaitForStatusIsChecked([NotNull] PfrDCCheckInfo checkInfo, [NotNull] IEnumerable<int> checkTimeouts);
        CheckProtocolCollection GetProtocol([NotNull] PfrDCCheckInfo checkInfo);
    }
}
