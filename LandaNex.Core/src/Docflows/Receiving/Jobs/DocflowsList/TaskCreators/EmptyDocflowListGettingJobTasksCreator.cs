/*
 * Task creator that adds no follow-up tasks for any DC type.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.TaskCreators
{
    public class EmptyDocflowListGettingJobTasksCreator : IEmptyDocflowListGettingJobTasksCreator
    {
        public IEnumerable<Type> CreateFor(DCType dcType)
        {
            // Returns the shared empty Type array, whatever dcType is.
            return Type.EmptyTypes;
        }
    }
}
