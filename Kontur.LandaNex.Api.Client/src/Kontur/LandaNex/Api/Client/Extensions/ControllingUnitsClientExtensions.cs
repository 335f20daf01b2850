using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.ControllingUnits;
using Kontur.LandaNex.Api.Client.V1.ControllingUnits.POCOs;

namespace Kontur.LandaNex.Api.Client.Extensions
{
    public static class ControllingUnitsClientExtensions
    {
        /// <summary>
        /// The units of every kind whose code or name contains the search string.
        /// </summary>
        [NotNull]
        public static ControllingUnitDTO[] Find([NotNull] this IControllingUnitsClient client, [NotNull] string searchString, bool withCertificates)
        {
            return client.Find(null, withCertificates, searchString);
        }
    }
}
