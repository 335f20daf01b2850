/*
 * Integration tests of the NHibernate mappings. Each test instance gets its own random temp
 * folder, creates a compact-edition database there and brings it to the current layout with
 * DbUpdatesLogic. The tests then save and load entities through services from
 * NHibernateServiceFactory. Managers come from a KEContainer child set to use the test's service,
 * so their writes join that service's transaction. The constructor and Dispose both clear the
 * process-wide certificates cache, and Dispose also deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using KE.API.AbonentsService.OrganizationStatInfo;
using KE.API.AbonentsService.Organizatons;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.DatabaseService;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Pagination;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;
using TelnoVik.GARLENOR.LandaNex.Updater;
using Xunit;
using Certificate = TelnoVik.GARLENOR.LandaNex.Core.Data.Certificate;

namespace LandaNex.Core.Tests
{
    public class NHibernateMappingsTests : IDisposable
    {
        /// <summary>The certificates cache is process-wide, and another test's database holds other ids for the same certificate.</summary>
        public NHibernateMappingsTests()
        {
            CertificatesCache.Clear();
        }

        public void Dispose()
        {
            // Clearing again after the test means a later test sees no ids from this database,
            // even if it does not clear the cache itself.
            CertificatesCache.Clear();
            // The folder may not exist if the test failed before its database was made. Deleting
            // it recursively also removes the database file.
            if(Directory.Exists(directory))
                Directory.Delete(directory, true);
        }

        [Fact]
        public void EachHierarchyRootIsSavedAndLoadedOnANewDatabase()
        {
            var dbService = NewDatabase();
            // The certificate is read from Data/c1.der next to the test binaries, so that file
            // must be copied to the output folder.
            var certificateContent = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "c1.der"));
            var orgId = Guid.NewGuid();
            // Both services come from one factory. The first writes and commits, and the second
            // checks what it loads, not the objects built in the first.
            using(var factory = new NHibernateServiceFactory(new NotificationBus(), dbService, new SQLQueryPagerFactory()))
            {
                // Priority 3 and the type argument are checked after the reload, by Priority and
                // by Count for this type.
                var task = new BackgroundTask(typeof(NHibernateMappingsTests), 3);
                task.SetParameters(new Dictionary<string, string> {{"name", "value"}});
                // These are declared outside the first service's block so that their ids can be
                // compared in the second block.
                IAccount account;
                Fns534ReportDC dc;
                Signature signature;
                PersistedDCJob job;
                using(var service = factory.Create())
                {
                    // The child container resolves INHibernateService to this service, so the
                    // managers got from session use the transaction begun on the next line.
                    var session = KEContainer.Instance.With(cfg => cfg.ForPlugin<INHibernateService>().UseInstance(service));
                    service.StartTransaction();
                    new BackgroundTaskManager(service, new QueryManager(service)).SaveOrUpdate(task);
                    // The organization's 19-character string is its INN followed by its KPP,
                    // "7701000000" + "770101001". Both parts are checked after the reload.
                    account = session.Get<IAccountManager>().Create(Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), orgId, "server", "group", new TelnoVik.GARLENOR.Cryptography.Certificate(certificateContent),
                                                                     new[] {new OrganizationInfo(orgId, "7701000000770101001", "7701000000", "770101001", "Организация")}, new OrganizationStatInfo[0],
                                                                     new PFROrganizationList(), new Dictionary<Guid, OrganizationFssRequisites>(), new Dictionary<Guid, OrganizationSfrRequisites>(), false);
                    // The DC's organization is the account's only FNS organization, which is why
                    // the loaded DC reports KPP 770101001.
                    dc = new Fns534ReportDC(Guid.NewGuid(), DateTime.Now) {Organization = account.FnsOrganizations.GetAll().Single()};
                    // The document is never saved directly, yet it is expected to load back
                    // through the DC's GetDocuments.
                    var document = new DateConfirmationDocument(dc, new DocumentContent(Guid.NewGuid(), new byte[] {1, 2, 3}), DateTime.Now);
                    service.Save(dc);
                    // The signature's certificate is looked up by the serial number of the
                    // account's certificate, so it is the one stored when the account was created.
                    signature = new Signature(document, session.Get<ICertificateManager>().FindCertificateBySerialNumber(account.Certificate.SerialNumber), LandaNexSignatureType.NonPfrSignatureType.Organization, new DocumentContent(Guid.NewGuid(), new byte[] {4}));
                    service.Save(signature);
                    job = new RequestPrintedFormJob(dc, document.Id, "form", session.Get<IJobManager>());
                    service.CommitTransaction();
                }

                using(var service = factory.Create())
                {
                    var tasks = new BackgroundTaskManager(service, new QueryManager(service));
                    // On a new database the batch must hold exactly the one task saved above.
                    var loadedTask = tasks.GetNextTasksBatch(10).Single();
                    Assert.Equal(task.Id, loadedTask.Id);
                    Assert.Equal(3, loadedTask.Priority);
                    Assert.Equal("value", loadedTask.Parameters.Single().ParameterValue);
                    Assert.Equal(1, tasks.Count(typeof(NHibernateMappingsTests)));

                    var session = KEContainer.Instance.With(cfg => cfg.ForPlugin<INHibernateService>().UseInstance(service));
                    var loadedAccount = session.Get<IAccountManager>().FindAccount(account.Id);
                    Assert.Equal("server", loadedAccount.ServerName);
                    Assert.Equal("7701000000", loadedAccount.FindHeadOrganization().Inn);

                    var loadedDC = service.Get<Fns534ReportDC>(dc.Id);
                    Assert.Equal("770101001", loadedDC.Organization.Kpp);
                    var loadedDocument = loadedDC.GetDocuments().Single();
                    Assert.IsType<DateConfirmationDocument>(loadedDocument);
                    Assert.Equal(signature.Id, loadedDocument.Signatures.Single().Id);
                    Assert.Equal(account.Certificate.SerialNumber, loadedDocument.Signatures.Single().Certificate.SerialNumber);

                    var loadedJob = service.Get<PersistedDCJob>(job.Id);
                    // The job is loaded as the base type PersistedDCJob but must come back as the
                    // subclass that was created.
                    Assert.IsType<RequestPrintedFormJob>(loadedJob);
                    Assert.Equal(dc.Id, loadedJob.DCId);
                    Assert.Equal(loadedDocument.Id, loadedJob.DocumentId);
                }
            }
        }

        /// <summary>A change written in a transaction that is rolled back leaves the loaded DC as it is stored.</summary>
        [Fact]
        public void ARolledBackChangeIsUndoneInTheLoadedDC()
        {
            var dbService = NewDatabase();
            using(var factory = new NHibernateServiceFactory(new NotificationBus(), dbService, new SQLQueryPagerFactory()))
            using(var service = factory.Create())
            {
                var dc = new Fns534ReportDC(Guid.NewGuid(), DateTime.Now);
                service.StartTransaction();
                service.Save(dc);
                service.CommitTransaction();

                service.StartTransaction();
                // The DC is put into the new transaction before the manager changes it by id.
                service.SaveOrUpdate(dc);
                KEContainer.Instance.With(cfg => cfg.ForPlugin<INHibernateService>().UseInstance(service)).Get<IDCManager>().ChangeArchivedState(true, new[] {dc.Id});
                service.RollbackTransaction();
                // This checks the object in memory, not a reload, so the rollback must reset the
                // loaded DC as well as the stored row.
                Assert.False(dc.IsArchived);
            }
        }

        /// <summary>The bulk update of signing certificates leaves an organization that its dictionary does not name as it is, also where the dictionary binds no certificate by default.</summary>
        [Fact]
        public void AnOrganizationMissingFromTheBulkUpdateKeepsItsSigningCertificate()
        {
            var dbService = NewDatabase();
            var certificate = new TelnoVik.GARLENOR.Cryptography.Certificate(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "c1.der")));
            var orgId = Guid.NewGuid();
            using(var factory = new NHibernateServiceFactory(new NotificationBus(), dbService, new SQLQueryPagerFactory()))
            using(var service = factory.Create())
            {
                var session = KEContainer.Instance.With(cfg => cfg.ForPlugin<INHibernateService>().UseInstance(service));
                service.StartTransaction();
                var account = session.Get<IAccountManager>().Create(Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), orgId, "server", "group", certificate,
                                                                    new[] {new OrganizationInfo(orgId, "7701000000770101001", "7701000000", "770101001", "Организация")}, new OrganizationStatInfo[0],
                                                                    new PFROrganizationList(), new Dictionary<Guid, OrganizationFssRequisites>(), new Dictionary<Guid, OrganizationSfrRequisites>(), false);
                var organizations = account.FnsOrganizations.GetAll();
                var manager = session.Get<IOrganizationsManager>();
                manager.UpdateOrganizationSignCertificate(organizations.Single(), certificate);
                // An empty dictionary names no organization, and the organization must keep the
                // certificate set just before.
                manager.UpdateAllOrganizationsSignCertificates(organizations, new Dictionary<Guid, TelnoVik.GARLENOR.Cryptography.Certificate>(), certificate);
                // The only key is Guid.Empty, mapped to null. No organization has that id, since
                // orgId comes from NewGuid.
                manager.UpdateAllOrganizationsSignCertificates(organizations, new Dictionary<Guid, TelnoVik.GARLENOR.Cryptography.Certificate> {{Guid.Empty, null}}, certificate);
                service.CommitTransaction();
                // The organization is read back through the manager after the commit. With ?. a
                // missing certificate fails the assertion instead of throwing.
                Assert.Equal(certificate.SerialNumber, manager.GetOrganization(organizations.Single().Id).SignCertificate?.SerialNumber);
            }
        }

        /// <summary>A database of the current layout in this test's own folder.</summary>
        private IDbService NewDatabase()
        {
            // The database file goes into this instance's folder, so each test has its own file.
            var dbService = new DbServiceFactory().CreateSqlService(new MsSqlDbSetting {ServerType = ServerTypes.MSSqlCE, DataSource = Path.Combine(directory, "RSBase_test.sdf")});
            // This must run before any NHibernate service is made, since it brings the empty file
            // up to the current layout.
            new DbUpdatesLogic(dbService).InitDbAndGetUpdates(new BackupSetting(), new FileStorageSettings());
            return dbService;
        }

        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets a fresh random folder.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    }
}
