/*
 * Produces non-null SQL from a base query and DC ids. The ids may be null.
 */
using JetBrains.Annotations;

using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface ISqlQueryFormatter
    {
        [NotNull]
        string Format([NotNull] string baseSqlRequest, [CanBeNull] IEnumerable<Guid> dcIds);
    }
}
