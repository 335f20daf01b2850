/*
 * Packs the identity of one access-rights lookup into a single pipe-joined string that serves as
 * the cache key.
 */
using System;

using LandaNex.Common.Tools.Caching;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights
{
    public class AccessRightsCacheKey : ICacheKey
    {
        public AccessRightsCacheKey(Guid abonentId, Guid userId, Guid organizationId, int gfv)
        {
            // Guids print in their default hyphenated form and the int prints as digits, so none
            // of the four parts can contain the pipe separator.
            Value = $"{abonentId}|{userId}|{organizationId}|{gfv}";
        }

        public string Value { get; }
    }
}
