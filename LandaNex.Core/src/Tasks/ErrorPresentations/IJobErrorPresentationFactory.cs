/*
 * Builds a non-null error presentation from the exception a job threw.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ErrorPresentations
{
    public interface IJobErrorPresentationFactory
    {
        [NotNull]
        IJobErrorPresentation Create([NotNull] Exception executingException);
    }
}
