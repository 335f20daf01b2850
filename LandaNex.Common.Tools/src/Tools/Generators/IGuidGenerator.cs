/*
 * Contract for deriving a Guid from a non-null string value.
 */
namespace LandaNex.Common.Tools.Tools.Generators
{
    using System;

    using JetBrains.Annotations;

    public interface IGuidGenerator
    {
        Guid GenerateFrom([NotNull] string value);
    }
}
