/*
 * Maps a DC type to the follow-up task types to schedule after its docflow list is fetched.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.TaskCreators
{
    public class AdditionalDocflowListGettingJobTasksCreator : IAdditionalDocflowListGettingJobTasksCreator
    {
        public IEnumerable<Type> CreateFor(DCType dcType)
        {
            switch(dcType)
            {
            // Fns is the only type that also schedules the check-results load.
            case DCType.Fns:
                yield return typeof(AddLoadPrintedFormJobsTask);
                yield return typeof(AddLoadCheckResultsJobsTask);
                break;
            // These types get only the printed-form load task.
            case DCType.Pfr:
            case DCType.Sfr:
                yield return typeof(AddLoadPrintedFormJobsTask);
                break;
            // Any other DC type adds no extra tasks.
            default:
                yield break;
            }
        }
    }
}
