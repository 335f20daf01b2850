/*
 * Reads controlling units with GETs through the proxy. A single unit is read by its code in the
 * path; a filtered list is read with the filters in the query string.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.ServiceDescriptions;
using Kontur.LandaNex.Api.Client.V1.ControllingUnits.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.ControllingUnits
{
    /// <summary>
    /// The controlling units (tax inspections, funds, statistics bodies).
    /// </summary>
    public class ControllingUnitsClient : ApiClientBase, IControllingUnitsClient
    {
        public ControllingUnitsClient([NotNull] string versionRelation, [NotNull] IServiceDescriptionUriGetter uriGetter, [NotNull] IApiClientProxy clientProxy)
            : base(versionRelation, uriGetter, clientProxy)
        {
        }

        [NotNull]
        public ControllingUnitDTO Get([NotNull] string code)
        {
            if(code == null)
                throw new ArgumentNullException(nameof(code));
            // The code goes into the path as given, so the address is controlling-units/{code}.
            return ClientProxy.Get<ControllingUnitDTO>(Route("controlling-units", code));
        }

        [NotNull]
        public ControllingUnitDTO[] Find([CanBeNull] ControllingUnitType? type, bool withCertificates, [CanBeNull] string searchString = null)
        {
            // type?.ToString() gives the enum's name, such as Pfr, or null. A null type or search
            // string is left out of the query. withCertificates is always sent as the text true or
            // false, so type Pfr with no search and false gives type=Pfr&withCertificates=false.
            return ClientProxy.Get<ControllingUnitDTO[]>(WithQuery(Route("controlling-units"), ("type", type?.ToString()), ("search", searchString), ("withCertificates", withCertificates ? "true" : "false")));
        }
    }
}
