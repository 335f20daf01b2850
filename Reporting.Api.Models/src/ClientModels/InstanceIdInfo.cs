/*
 * Describes who runs an app instance: an account list, an optional client Guid and free-form
 * string fields, each of which may be null.
 */
using System.Collections.Generic;
using System;
using Reporting.Api.Models.Account;

namespace Reporting.Api.Models.ClientModels
{
    /// <summary>
    /// Информация об авторизации пользователя
    /// </summary>
    public class InstanceIdInfo
    {
        public AccountInfo[] Accounts { get; set; }

        public Guid? KonturDesktopClientId { get; set; }

        public IDictionary<string, string> CustomFields { get; set; }
    }
}
