/*
 * Declares a contract that returns the types inheriting from a given type.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Types
{
    public interface IKELiteTypesProvider
    {
        [NotNull]
        Type[] GetHeirClasses([NotNull] Type mainType);
    }
}
