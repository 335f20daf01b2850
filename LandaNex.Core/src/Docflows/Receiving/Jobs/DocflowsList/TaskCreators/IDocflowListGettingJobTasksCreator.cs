/*
 * CreateFor maps a DCType value to a sequence of Type objects. Unlike its neighbours, it carries
 * no null annotation.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.TaskCreators
{
    public interface IDocflowListGettingJobTasksCreator
    {
        IEnumerable<Type> CreateFor(DCType dcType);
    }
}
