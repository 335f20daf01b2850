/*
 * Fetches, by link, either the list of available updates or an update package as named IData
 * entries.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Classification
{
    public interface IRemoteClassificationResourcesGetter
    {
        ClassificationResourcesUpdates GetAllUpdates(string link);
        IDictionary<string, IData> GetUpdatePackage(string link);
    }
}
