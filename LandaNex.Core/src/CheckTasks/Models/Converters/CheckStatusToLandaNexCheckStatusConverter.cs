/*
 * Translates the API client's CheckStatus into the core LandaNexCheckStatus. Completed becomes
 * Success. Any value without an explicit case falls to Unknown instead of throwing, so callers
 * must handle Unknown.
 */
using System;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models.Converters
{
    public class CheckStatusToLandaNexCheckStatusConverter : ICheckStatusToLandaNexCheckStatusConverter
    {
        public LandaNexCheckStatus Convert(CheckStatus checkStatus)
        {
            switch(checkStatus)
            {
            case CheckStatus.Completed:
                return LandaNexCheckStatus.Success;
            case CheckStatus.Executing:
                return LandaNexCheckStatus.Executing;
            case CheckStatus.Failed:
                return LandaNexCheckStatus.Failed;
            default:
                return LandaNexCheckStatus.Unknown;
            }
        }
    }
}
