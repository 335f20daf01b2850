using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.BackgroundTasks.DB;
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
    public class NHibernateMappingsTests : IDisposable
    {
        public void Dispose()
        {
            if(Directory.Exists(directory))
                Directory.Delete(directory, true);
        }

        [Fact]
        public void EachHierarchyRootIsSavedAndLoadedOnANewDatabase()
        {
            var dbService = new DbServiceFactory().CreateSqlService(new MsSqlDbSetting {ServerType = ServerTypes.MSSqlCE, DataSource = Path.Combine(directory, "RSBase_test.sdf")});
            new DbUpdatesLogic(dbService).InitDbAndGetUpdates(new BackupSetting(), new FileStorageSettings());
            using(var factory = new NHibernateServiceFactory(new NotificationBus(), dbService, new SQLQueryPagerFactory()))
            {
                var task = new BackgroundTask(typeof(NHibernateMappingsTests), 3);
                task.SetParameters(new Dictionary<string, string> {{"name", "value"}});
                using(var service = factory.Create())
                {
                    service.StartTransaction();
                    new BackgroundTaskManager(service, new QueryManager(service)).SaveOrUpdate(task);
                    service.CommitTransaction();
                }

                using(var service = factory.Create())
                {
                    var tasks = new BackgroundTaskManager(service, new QueryManager(service));
                    var loaded = tasks.GetNextTasksBatch(10).Single();
                    Assert.Equal(task.Id, loaded.Id);
                    Assert.Equal(3, loaded.Priority);
                    Assert.Equal("value", loaded.Parameters.Single().ParameterValue);
                    Assert.Equal(1, tasks.Count(typeof(NHibernateMappingsTests)));
                }
            }
        }

        private readonly string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    }
}
