/*
 * Declares user storage with lookup, listing, creation, update and removal. Find may return null,
 * while Get is declared never null. Create takes an optional password and an optional NTLM name.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IUserManager
    {
        [CanBeNull] User Find(Guid userId);

        [NotNull] User Get(Guid userId);

        [NotNull] IList<User> GetUsers();

        User Create([NotNull] string username, [CanBeNull] string password, [CanBeNull] string ntlmUsername, [NotNull] string fullName);

        void Update(User user);

        void Remove(Guid userId);
    }
}
