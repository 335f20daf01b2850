/*
 * Maps offline-DC metric task parameters between the stored string form and the typed parameters
 * object. ToDictionary writes two keys, the DC count and the account id.
 * ToBackgroundTaskParameters reads the first parameter under each key and parses it. A value that
 * does not parse throws a BackgroundTaskClientException naming the raw value. The holder, the
 * manager, the data provider and the getter all rely on this round trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.OfflineDCAddingMetricSending
{
    public class OfflineDCAddingMetricSendingBackgroundTaskParameterConverter : IOfflineDCAddingMetricSendingBackgroundTaskParameterConverter
    {
        public OfflineDCAddingMetricSendingBackgroundTaskParameterConverter([NotNull] IBackgroundTaskParametersConversionTool backgroundTaskParametersConversionTool)
        {
            this.backgroundTaskParametersConversionTool = backgroundTaskParametersConversionTool ?? throw new ArgumentNullException(nameof(backgroundTaskParametersConversionTool));
        }

        public OfflineDCAddingMetricSendingBackgroundTaskParameters ToBackgroundTaskParameters(IEnumerable<BackgroundTaskParameter> backgroundTaskParameters)
        {
            if (backgroundTaskParameters == null)
            {
                throw new ArgumentNullException(nameof(backgroundTaskParameters));
            }
            // The input is materialised once, so the two lookups below search the same array
            // instead of enumerating the source twice.
            var taskParameters = backgroundTaskParameters.ToArray();
            return new OfflineDCAddingMetricSendingBackgroundTaskParameters
            {
                AccountId = GetAccountId(taskParameters),
                DCsCount = GetDCsCount(taskParameters)
            };
        }

        /// <summary>
        /// The count is written with int.ToString and the id with Guid.ToString, and the TryParse
        /// calls below read both forms back. For example, a count of 3 is stored as "3" and read
        /// back as 3.
        /// </summary>
        public IDictionary<string, string> ToDictionary(OfflineDCAddingMetricSendingBackgroundTaskParameters backgroundTaskParameters)
        {
            if (backgroundTaskParameters == null)
            {
                throw new ArgumentNullException(nameof(backgroundTaskParameters));
            }
            return new Dictionary<string, string>
                {
                    { offlineDCsCountParameterName, backgroundTaskParameters.DCsCount.ToString() },
                    { accountIdParameterName, backgroundTaskParameters.AccountId.ToString() },
                };
        }

        /// <summary>
        /// An id that fails Guid.TryParse throws a client exception. The handler passes that
        /// exception on unwrapped.
        /// </summary>
        private Guid GetAccountId(BackgroundTaskParameter[] backgroundTaskParameters)
        {
            var rawAccountId = backgroundTaskParametersConversionTool.GetFirstTaskParameter(backgroundTaskParameters, accountIdParameterName).ParameterValue;
            if (Guid.TryParse(rawAccountId, out var accountId))
            {
                return accountId;
            }
            throw new BackgroundTaskClientException($"Can't find account with id '{rawAccountId}'");
        }

        /// <summary>
        /// A count that is not a valid int, such as "4.5" or a value above int.MaxValue, throws a
        /// client exception instead of defaulting to 0.
        /// </summary>
        private int GetDCsCount(BackgroundTaskParameter[] backgroundTaskParameters)
        {
            var rawDCsCount = backgroundTaskParametersConversionTool.GetFirstTaskParameter(backgroundTaskParameters, offlineDCsCountParameterName).ParameterValue;
            if (int.TryParse(rawDCsCount, out var dCsCount))
            {
                return dCsCount;
            }
            throw new BackgroundTaskClientException($"Can't convert DCs count '{rawDCsCount}'");
        }

        private readonly IBackgroundTaskParametersConversionTool backgroundTaskParametersConversionTool;
        /// <summary>
        /// Stored tasks are read back under these keys, so writers and readers must use the same
        /// names.
        /// </summary>
        private const string offlineDCsCountParameterName = "OfflineDCsCount";
        private const string accountIdParameterName = "AccountId";
    }
}
