using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json.Linq;
using ProviderServer.Tests;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;

namespace LandaNex.Integration.Tests
{
    /// <summary>
    /// An account of one organization (INN 6663003127, KPP 666301001) made as the integrator makes one: the server stand-in
    /// knows it, its certificate (Data/organization.cer, a legal entity's GOST R 34.10-2012 certificate made with openssl: OGRN
    /// 1026605606620, INN 6663003127, "CN=ООО Тест", its key organization.key) is in the user's MY store of the
    /// CryptoAPI stand-in (put there by the installation, for the sign-in) and of Mono (where the core looks it up by
    /// thumbprint), and AccountService.CreateAccount takes it from the server. Dispose takes the certificate out of Mono's
    /// store again.
    /// </summary>
    public sealed class TestAccount : IDisposable
    {
        public TestAccount(IKELiteApp app, ProviderServerHost host)
        {
            certificate = new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "organization.cer"));
            using(var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Add(certificate);
            }
            host.Store.AddAccount(new JObject
                {
                    ["groupName"] = "Тест",
                    ["organizations"] = new JArray(new JObject
                        {
                            ["inn"] = Inn, ["kpp"] = Kpp, ["fullName"] = "ООО \"Тест\"", ["isMainOrg"] = true,
                            ["certificate"] = new JObject {["rawData"] = Convert.ToBase64String(certificate.RawData)}
                        })
                });
            try
            {
                Descriptor = ((IAccountService)app.GetService("AccountService")).CreateAccount(host.ServerName, "login", "password", certificate.Thumbprint);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public IAccountDescriptor Descriptor { get; }

        public void Dispose()
        {
            using(var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Remove(certificate);
            }
        }

        public const string Inn = "6663003127";
        public const string Kpp = "666301001";
        private readonly X509Certificate2 certificate;
    }
}
