/*
 * Persists the rich reporting instance identifier as text inside the XML-backed
 * ReportingApiSettings and reads it back as a Guid. Load and Save both catch and log every
 * exception, so callers never see a storage failure: Load reports it as Guid.Empty, and Save just
 * returns after logging.
 */
using System;
using JetBrains.Annotations;
using log4net;
using Reporting.Api.Client;
using TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting
{
    public class InstanceIdStorageImpl : IInstanceIdStorage
    {
        private static readonly ILog log = LogManager.GetLogger("RichReportingClient");
        private readonly IXmlSettingsService<ReportingApiSettings> settingsService;

        public InstanceIdStorageImpl([NotNull] IXmlSettingsService<ReportingApiSettings> settingsService)
        {
            this.settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
        }

        public Guid Load()
        {
            try
            {
                var idStringValue = settingsService.Get().InstanceId;
                // Blank or whitespace text means no id has been stored and yields Guid.Empty.
                // Malformed text makes the Guid constructor throw, and the catch below also turns
                // that into Guid.Empty.
                return string.IsNullOrWhiteSpace(idStringValue)
                    ? Guid.Empty
                    : new Guid(idStringValue);
            }
            catch (Exception error)
            {
                log.Error("Error while trying to get rich reporting instanceID from settings", error);
                return Guid.Empty;
            }
        }

        public void Save(Guid instanceId)
        {
            try
            {
                // The whole current settings object is read and written back, so its other fields
                // are kept. The Guid is stored in its default "D" format of 32 hex digits grouped
                // 8-4-4-4-12.
                var settings = settingsService.Get();
                settings.InstanceId = instanceId.ToString();
                settingsService.Save(settings);
            }
            catch (Exception error)
            {
                log.Error("Error while trying to save rich reporting instanceID to settings", error);
            }
        }
    }
}
