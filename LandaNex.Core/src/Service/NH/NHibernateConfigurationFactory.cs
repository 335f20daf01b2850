/*
 * Builds an NHibernate Configuration from a database service. The driver and dialect come from its
 * hibernate settings, the connection string comes from the service itself, and the mappings come
 * from the assembly that holds this factory. Schema generation and keyword quoting are switched
 * off, and inserts and updates are not reordered. NHibernateFieldTruncator and
 * NHibernateServiceFactory both start from this configuration.
 */
using System.Globalization;
using System.Reflection;
using JetBrains.Annotations;
using NHibernate.Cfg;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH
{
    public static class NHibernateConfigurationFactory
    {
        public static Configuration Create([NotNull] IDbService service)
        {
            var configuration = new Configuration();
            HibernateSettings hibernateSettings = service.GetHibernateSettings();

            configuration.Properties["connection.provider"] = "NHibernate.Connection.DriverConnectionProvider";
            configuration.Properties["connection.driver_class"] = hibernateSettings.Driver;
            configuration.Properties["connection.connection_string"] = service.ConnectionString;
            configuration.Properties["dialect"] = hibernateSettings.Dialect;
            configuration.Properties["hbm2ddl.auto"] = "disable";
            configuration.Properties["hbm2ddl.keywords"] = "none";
            configuration.Properties["order_inserts"] = "false";
            configuration.Properties["order_updates"] = "false";

            int commandTimeout = service.DbSettingInformation.CommandTimeout;
            // A negative CommandTimeout leaves command_timeout unset, so NHibernate's default
            // applies; zero or more is written in invariant culture, e.g. 30 becomes "30".
            if (commandTimeout >= 0)
                configuration.Properties["command_timeout"] = commandTimeout.ToString(CultureInfo.InvariantCulture);

            // Registers the embedded mapping resources of the assembly that contains this factory,
            // so entity mappings have to live in that assembly.
            configuration.AddAssembly(Assembly.GetAssembly(typeof(NHibernateConfigurationFactory)));

            return configuration;
        }
    }
}
