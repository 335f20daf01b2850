/*
 * Encodes and decodes database passwords by delegating to the injected password store service.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Security;

namespace TelnoVik.GARLENOR.LandaNex.Tools.DBSettings.Services
{
    public class DBPasswordService : IDBPasswordService
    {
        public DBPasswordService([NotNull] IPasswordStoreService passwordStoreService)
        {
            if (passwordStoreService == null)
                throw new ArgumentNullException("passwordStoreService");
            this.passwordStoreService = passwordStoreService;
        }

        public string Decode(string passwordData)
        {
            // Decode supplies a fixed literal as its second argument, while Encode calls the
            // store's single-argument overload.
            return passwordStoreService.Decode(passwordData, "masterkey");
        }

        public string Encode(string password)
        {
            return passwordStoreService.Encode(password);
        }

        private readonly IPasswordStoreService passwordStoreService;
    }
}
