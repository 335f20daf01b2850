/*
 * Reads, creates, updates and removes User records through the NHibernate service. Find returns
 * null for an unknown id, while Get and Remove throw ApplicationException for it. Create rejects a
 * new user whose name or NTLM name is already taken, checking against all users loaded from the
 * database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class UserManager : IUserManager
    {
        public UserManager(INHibernateService hibernateService)
        {
            this.hibernateService = hibernateService;
        }

        public User Find(Guid userId)
        {
            return hibernateService.Find<User>(userId);
        }

        public User Get(Guid userId)
        {
            var user = Find(userId);
            if(user == null)
                throw new ApplicationException("Пользователь \"" + userId.ToNumericString() + "\" не найден ");
            return user;
        }

        public IList<User> GetUsers()
        {
            // Selects every User with no filter, and the whole result is copied into an array.
            var totalQuery = new SelectFieldsQuery(new FromClause(typeof(User)), typeof(User));
            return hibernateService.ExecuteQuery<User>(totalQuery).ToArray();
        }

        public User Create(string username,
                           string password,
                           string ntlmUsername,
                           string fullName)
        {
            // The duplicate check runs before the new user is built, so a clash saves nothing and
            // throws DuplicateUserException.
            CheckUsernameDuplicate(username, ntlmUsername);
            var user = new User(Guid.NewGuid(), username, password, ntlmUsername, fullName);
            hibernateService.SaveOrUpdate(user);
            return user;
        }

        public void Update(User user)
        {
            hibernateService.SaveOrUpdate(user);
        }

        public void Remove(Guid userId)
        {
            // Goes through Get, so an unknown id throws instead of passing null to Remove.
            var user = Get(userId);
            hibernateService.Remove(user);
        }

        private void CheckUsernameDuplicate(string username,
                                            string ntlmUsername)
        {
            // The NTLM name is compared only when one is given. For example, a new user with NTLM
            // name null clashes only on Username.
            if(GetUsers().Any(u => (username == u.Username) || (ntlmUsername != null && u.NtlmUsername == ntlmUsername)))
                throw new DuplicateUserException();
        }

        private readonly INHibernateService hibernateService;
    }
}
