/*
 * Returns a non-null sequence of DCType values. Types in the enclosing namespace take precedence
 * over types imported by using directives, so DCType here is this namespace's enum.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public interface IDCTypesProvider
    {
        [NotNull]
        IEnumerable<DCType> Get();
    }
}
