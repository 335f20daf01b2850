using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json.Linq;
using ProviderServer.Tests;
using TelnoVik.GARLENOR.LandaNex.Integration;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;

namespace LandaNex.Integration.Tests
{
    /// <summary>
    /// An account for the tests, made as a user makes one: the user's certificate (Data/account/account.cer with its key
    /// account.key, a self-signed GOST R 34.10-2012 (256) certificate "CN=Тест Подписант, O=ООО Тест" with the
    /// organization's INN (1.2.643.100.4), made once with openssl, engine gost) is in the user's MY store, the server
    /// stand-in knows an account whose main organization has that certificate, and AccountService creates it by the
    /// certificate's thumbprint. The store also holds a second certificate with its key (second.cer, "CN=Тест Второй,
    /// O=Test"), which the server knows nothing of, and a legal entity's (organization.cer, made with openssl: OGRN
    /// 1026605606620, INN 6663003127, "CN=ООО Тест", with a subject key identifier, which Mono's X509Store needs of a GOST
    /// certificate), for what only a legal entity (INN and OGRN) may do: warrants.
    /// </summary>
    public static class TestAccount
    {
        public const string Thumbprint = "c13d64c253f6c2313070110bfb29bf996aea04be";
        public const string SecondThumbprint = "a647b774f1d5f6c7d136e21f48c7eba3743dc022";
        public const string Inn = "7701234560";
        public const string Kpp = "770101001";
        public const string OrganizationName = "ООО \"Тест\"";
        /// <summary>The organization's registration number in PFR and SFR (its PFR office 087-001).</summary>
        public const string PfrRegNumber = "087-001-123456";

        /// <summary>
        /// The certificates with their keys go into the CryptoAPI stand-in's MY store ($CRYPTOAPI_STANDIN_DIR/user/my)
        /// and, as the core finds certificates by thumbprint through X509Store, which under Mono is a store of its own,
        /// into that one too (on Windows both are one store). The core opens the stores once, so this comes before the
        /// library starts (LandaNexAppTests.Installation does it).
        /// </summary>
        public static void PutCertificateIntoStore()
        {
            var my = Path.Combine(Environment.GetEnvironmentVariable("CRYPTOAPI_STANDIN_DIR"), "user", "my");
            Directory.CreateDirectory(my);
            using(var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                foreach(var name in new[] {"account", "second", "organization"})
                {
                    File.Copy(Path.Combine(DataFolder, name + ".cer"), Path.Combine(my, name + ".cer"), true);
                    File.Copy(Path.Combine(DataFolder, name + ".key"), Path.Combine(my, name + ".key"), true);
                    store.Add(new X509Certificate2(Path.Combine(DataFolder, name + ".cer")));
                }
            }
        }

        /// <summary>The account the server stand-in gives for the certificate: one main organization with it.</summary>
        public static JObject AddToServer(ProviderServerHost host)
        {
            return host.Store.AddAccount(new JObject
                {
                    ["groupName"] = OrganizationName,
                    ["organizations"] = new JArray(new JObject
                        {
                            ["inn"] = Inn,
                            ["kpp"] = Kpp,
                            ["fullName"] = OrganizationName,
                            ["isMainOrg"] = true,
                            ["certificate"] = new JObject {["rawData"] = Convert.ToBase64String(Certificate)},
                            ["pfrRequisites"] = new JObject
                                {
                                    ["regNumbers"] = new JArray(PfrRegNumber), ["upfrCode"] = "087-001",
                                    ["chiefCertificate"] = new JObject {["rawData"] = Convert.ToBase64String(Certificate)}
                                },
                            ["sfrRequisites"] = new JObject {["signCertificate"] = new JObject {["rawData"] = Convert.ToBase64String(Certificate)}}
                        })
                });
        }

        /// <summary>The account on the server and the account made from it by AccountService of the started app.</summary>
        public static IAccountDescriptor Create(IKELiteApp app, ProviderServerHost host)
        {
            AddToServer(host);
            return Service(app).CreateAccount(host.ServerName, "", "", Thumbprint);
        }

        /// <summary>The library started, with the test account made when it has none.</summary>
        public static IKELiteApp Start(ProviderServerHost host)
        {
            var app = LandaNexApp.GetLandaNexApp();
            app.Initialize("LandaNex.Integration.Tests", "1.0");
            if(!Service(app).GetAllAccounts().Any())
                Create(app, host);
            return app;
        }

        /// <summary>An account of the legal entity's certificate: one main organization (INN 6663003127, KPP 666301001) with it.</summary>
        public static IAccountDescriptor CreateOfLegalEntity(IKELiteApp app, ProviderServerHost host)
        {
            var certificate = File.ReadAllBytes(Path.Combine(DataFolder, "organization.cer"));
            host.Store.AddAccount(new JObject
                {
                    ["groupName"] = "ООО \"Тест\"",
                    ["organizations"] = new JArray(new JObject
                        {
                            ["inn"] = LegalEntityInn, ["kpp"] = LegalEntityKpp, ["fullName"] = "ООО \"Тест\"", ["isMainOrg"] = true,
                            ["certificate"] = new JObject {["rawData"] = Convert.ToBase64String(certificate)}
                        })
                });
            return Service(app).CreateAccount(host.ServerName, "", "", LegalEntityThumbprint);
        }

        public const string LegalEntityThumbprint = "796c987c9e1bd129728d76e2032ebd764d698414";
        public const string LegalEntityInn = "6663003127";
        public const string LegalEntityKpp = "666301001";

        public static IAccountService Service(IKELiteApp app) => (IAccountService)app.GetService("AccountService");

        public static byte[] Certificate => File.ReadAllBytes(Path.Combine(DataFolder, "account.cer"));

        private static string DataFolder => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "account");
    }
}
