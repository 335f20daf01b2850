/*
 * Maps a circulation's UI status to the camelCase status string used by the integration layer, and
 * throws for any status outside the nine it knows.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Sfr
{
	internal class SfrReportDCStatusConverter
	{
		public string ConvertForIntegration(DCUIStatus sourceUiStatus)
		{
			// Each status is compared with a CommonDCUIStatuses value in turn, and the first match
			// decides the string returned.
			if (sourceUiStatus == CommonDCUIStatuses.New)
				return "new";
			if (sourceUiStatus == CommonDCUIStatuses.CheckProcessing)
				return "checkProcessing";
			if (sourceUiStatus == CommonDCUIStatuses.CheckedErrors)
				return "checkedErrors";
			if (sourceUiStatus == CommonDCUIStatuses.CheckedWarnings)
				return "checkedWarnings";
			if (sourceUiStatus == CommonDCUIStatuses.CheckedOK)
				return "checkedOK";
			if (sourceUiStatus == CommonDCUIStatuses.Sent)
				return "sent";
			if (sourceUiStatus == CommonDCUIStatuses.Delivered)
				return "delivered";
			if (sourceUiStatus == CommonDCUIStatuses.Processed)
				return "processed";
			if (sourceUiStatus == CommonDCUIStatuses.NotProcessed)
				return "notProcessed";
			// Any UI status other than the nine listed raises ArgumentOutOfRangeException naming
			// sourceUiStatus.
			throw new ArgumentOutOfRangeException("sourceUiStatus");
		}
	}
}
