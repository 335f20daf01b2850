/*
 * Translates the access levels returned by the API client into the core AccessRight values, and
 * drops any level that has no counterpart in the fixed map.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Kontur.LandaNex.Api.Client.V1.AccessRights.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights
{
    public class AccessRightsConverter : IAccessRightsConverter
    {
        public AccessRight[] ConvertFrom(AccessLevel[] accessLevels)
        {
            // A null array is rejected. An empty array produces an empty result.
            if (accessLevels == null)
                throw new ArgumentNullException(nameof(accessLevels));
            // Levels absent from the map are skipped, not rejected, and duplicates are kept, so
            // [Read, Read, Edit] yields [Read, Read, Edit] in the same order.
            return accessLevels
                   .Where(x => accessRightsMap.ContainsKey(x))
                   .Select(x => accessRightsMap[x])
                   .ToArray();
        }

        /// <summary>
        /// Only three pairs are mapped, and a level without an entry here never reaches callers.
        /// </summary>
        private static readonly Dictionary<AccessLevel, AccessRight> accessRightsMap = new Dictionary<AccessLevel, AccessRight>
                                                                                        {
                                                                                            {AccessLevel.Read, AccessRight.Read},
                                                                                            {AccessLevel.Edit, AccessRight.Edit},
                                                                                            {AccessLevel.Send, AccessRight.Send}
                                                                                        };
    }
}
