/*
 * Sends one statistics event summarising the current licence: whether it has a splash image, the
 * main window title postfix and the licensed feature names, together with the event id.
 */
using System;
using System.Collections.Generic;

using Reporting.Api.Models.Info.Event;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics
{
    public class LicenceStatisticsMetricsSender : ILicenceStatisticsMetricsSender
    {
        private readonly ILicenceInfoProvider licenceInfoProvider;
        private readonly IMetricsSender metricsSender;

        public LicenceStatisticsMetricsSender([NotNull] ILicenceInfoProvider licenceInfoProvider, [NotNull] IMetricsSender metricsSender)
        {
            this.licenceInfoProvider = licenceInfoProvider ?? throw new ArgumentNullException("licenceInfoProvider");
            this.metricsSender = metricsSender ?? throw new ArgumentNullException("metricsSender");
        }

        public void Submit(Guid eventId)
        {
            // Licence info is fetched once per Submit call, and every variable below is read from
            // that one object.
            ILicenceInfo licenceInfo = licenceInfoProvider.GetLicenceInfo();

            metricsSender.Event
                .WithTopicKey(MetricsConstant.Topic.Statistics)
                .WithEventPath(MetricsConstant.Event.Category.LicenceStatistics)
                .WithVariables(new Dictionary<string, VariableValue>
                {
                    {"EventId", eventId},
                    {"HasSplashImage", licenceInfo.SplashImage != null},
                    {"MainWindowTitlePostFix", licenceInfo.MainWindowTitlePostFix ?? "None"},
                    {"FeatureNames", GetFeatureNames(licenceInfo)},
                })
                .Send();
        }

        private static string GetFeatureNames(ILicenceInfo licenceInfo)
        {
            // Features are joined with a vertical bar, so features A and B become A|B; an empty
            // collection is sent as None, the same placeholder used for a missing title postfix.
            return licenceInfo.LicencedFeatures.IsEmpty() ? "None" : string.Join("|", licenceInfo.LicencedFeatures);
        }
    }
}
