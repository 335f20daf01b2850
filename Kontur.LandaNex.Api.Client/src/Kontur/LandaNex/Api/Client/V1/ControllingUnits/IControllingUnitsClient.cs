using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.ControllingUnits.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.ControllingUnits
{
    public interface IControllingUnitsClient
    {
        /// <summary>
        /// GET {v1}/controlling-units/{code}: the unit with its certificates.
        /// </summary>
        [NotNull]
        ControllingUnitDTO Get([NotNull] string code);

        /// <summary>
        /// GET {v1}/controlling-units?type=Pfr&amp;search=..&amp;withCertificates=false (type and search left out when null): the units of the type whose code or name contains the search string.
        /// </summary>
        [NotNull]
        ControllingUnitDTO[] Find([CanBeNull] ControllingUnitType? type, bool withCertificates, [CanBeNull] string searchString = null);
    }
}
