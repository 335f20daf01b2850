/*
 * Reports which DCType values are permitted, either as a non-null sequence or by checking one
 * type.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public interface IDCTypesPermissions
    {
        [NotNull]
        IEnumerable<DCType> GetPermittedDCTypes();

        bool IsDCPermitted(DCType dcType);
    }
}
