/*
 * Declares how warrant data is put onto Fns DC objects and read back as WarrantInfoData; every
 * method declares a non-null result.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534
{
    public interface IWarrantToDCAssigner
    {
        /// <summary>
        /// Only dc is annotated NotNull here; correctedWarrant, serverErrorMessage and
        /// needWarrantFlag carry no nullability annotation.
        /// </summary>
        [NotNull]
        IFnsDC AssignFromCheckResponse([NotNull] IFnsDC dc, byte[] correctedWarrant, string serverErrorMessage, Data.DocumentCirculations.Fns534.NeedWarrantFlag needWarrantFlag);

        [NotNull]
        IFnsDC Assign([NotNull] IFns534DC dc, IOrganization organization, [NotNull] IAccount account);

        [NotNull]
        WarrantInfoData GetWarrantFromDCOrLocal([NotNull] IFns534DC dc);
    }
}
