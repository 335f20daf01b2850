/*
 * GetFor turns a begin and an end DateTime into a non-null period description string.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors
{
    public interface IPeriodDescriptionProvider
    {
        [NotNull]
        string GetFor(DateTime begin, DateTime end);
    }
}
