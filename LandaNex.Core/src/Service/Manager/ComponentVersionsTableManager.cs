/*
 * Reads and writes named component-version values through a helper built on an SQL service, and
 * rejects null names before any database work.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.DatabaseService;
using TelnoVik.GARLENOR.LandaNex.Updater;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class ComponentVersionsTableManager : IComponentVersionsTableManager
    {
        public ComponentVersionsTableManager([NotNull] IDbServiceFactory dbServiceFactory)
        {
            this.dbServiceFactory = dbServiceFactory ?? throw new ArgumentNullException(nameof(dbServiceFactory));
        }

        public string FindValue(string name)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            return ComponentVersionsHelper.FindValue(name);
        }

        public void SetValue(string name, string value)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            ComponentVersionsHelper.SetValue(name, value);
        }

        /// <summary>
        /// Each access creates a new helper and a new SQL service from the factory, so every
        /// FindValue or SetValue call works with its own instance rather than a shared one.
        /// </summary>
        private ComponentVersionsHelper ComponentVersionsHelper => new ComponentVersionsHelper(dbServiceFactory.CreateSqlService());

        private readonly IDbServiceFactory dbServiceFactory;
    }
}
