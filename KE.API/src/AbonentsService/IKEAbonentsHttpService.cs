/*
 * Contract for HTTP calls that fetch the current account, the administrators' certificates and the
 * set of permission names. GetAccountInfo is marked obsolete, so callers get a compiler warning.
 */
using System;
using System.Collections.Generic;

using KE.API.AbonentsService;
using KE.API.AbonentsService.Organizatons;
using KE.API.AbonentsService.PortalUserGetter;
using KE.API.ApiKeyProviders;
using KE.API.Tools.Http;
using KE.API.Tools.Http.Xml;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;

namespace KE.API.AbonentsService
{
    public interface IKEAbonentsHttpService
    {
        [Obsolete("Use landanex.api.client AccountsClient.GetAccount() instead")]
        AccountInfo GetAccountInfo();
        List<Certificate> GetAdminsCertificates();
        HashSet<string> GetPermissions();
    }
}
