/*
 * Produces a Guid derived from a non-null string value.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public interface IGuidGenerator
    {
        Guid GenerateFrom([NotNull] string value);
    }
}
