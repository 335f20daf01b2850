using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using KE.API.AbonentsService.OrganizationStatInfo;
using KE.API.AbonentsService.Organizatons;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Service.DatabaseService;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Pagination;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Tools.DBSettings;
using TelnoVik.GARLENOR.LandaNex.Updater;
using Xunit;

namespace LandaNex.Core.Tests
{
    public class OrganizationsManagerTests : IDisposable
    {
        /// <summary>The certificates cache is process-wide, and another test's database holds other ids for the same certificate.</summary>
        public OrganizationsManagerTests()
        {
            CertificatesCache.Clear();
        }

        public void Dispose()
        {
            CertificatesCache.Clear();
            if(Directory.Exists(directory))
                Directory.Delete(directory, true);
        }

        /// <summary>The bulk update of signing certificates leaves an organization that its dictionary does not name as it is.</summary>
        [Fact]
        public void AnOrganizationMissingFromTheBulkUpdateKeepsItsSigningCertificate()
        {
            var dbService = new DbServiceFactory().CreateSqlService(new MsSqlDbSetting {ServerType = ServerTypes.MSSqlCE, DataSource = Path.Combine(directory, "RSBase_test.sdf")});
            new DbUpdatesLogic(dbService).InitDbAndGetUpdates(new BackupSetting(), new FileStorageSettings());
            var certificate = new Certificate(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "c1.der")));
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
                manager.UpdateAllOrganizationsSignCertificates(organizations, new Dictionary<Guid, Certificate>(), certificate);
                service.CommitTransaction();
                Assert.Equal(certificate.SerialNumber, manager.GetOrganization(organizations.Single().Id).SignCertificate?.SerialNumber);
            }
        }

        private readonly string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    }
}
