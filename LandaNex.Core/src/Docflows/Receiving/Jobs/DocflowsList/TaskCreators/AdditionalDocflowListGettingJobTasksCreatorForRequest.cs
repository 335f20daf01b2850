/*
 * Maps a DC type to the task type that creates per-docflow request jobs.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tasks.Fns;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.TaskCreators
{
    public class AdditionalDocflowListGettingJobTasksCreatorForRequest : IAdditionalDocflowListGettingJobTasksCreatorForRequest
    {
        public IEnumerable<Type> CreateFor(DCType dcType)
        {
            switch(dcType)
            {
            case DCType.Fns:
            case DCType.Pfr:
            case DCType.Sfr:
            case DCType.Ion:
                yield return typeof(CreateRequestDocflowJobsTask);
                break;
            // All other DC types yield no task type.
            default:
                yield break;
            }
        }
    }
}
