/*
 * Maps gfv integers to form names; the batch method is declared non-null, while the single method
 * may return null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public interface IFormNameProvider
    {
        [NotNull]
        string[] GetFormNames([NotNull] IEnumerable<int> gfvs);

        [CanBeNull]
        string GetFormNameOrDefault(int gfv);
    }
}
