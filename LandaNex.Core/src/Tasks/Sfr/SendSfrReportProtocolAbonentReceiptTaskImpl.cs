/*
 * Sends the abonent receipt for an SFR report protocol as an extra transaction on the DC's
 * existing docflow. Execute validates the account and the DC's organization and builds an AUO from
 * their ids. It asks the package generator for the receipt package, and SendTransaction posts it
 * through the account's extern API service. The docflow is addressed by dc.Id. This method does
 * not change the DC's status or send time, and it returns the same instance it was given.
 */
using System;
using JetBrains.Annotations;
using KE.API;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Sending;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Sfr;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public class SendSfrReportProtocolAbonentReceiptTaskImpl : ISendSfrReportProtocolAbonentReceiptTaskImpl
    {
        private readonly ISfrEdokPackageGenerator packageGenerator;
        private readonly IWebTransportFactory webTransportFactory;
        private readonly ISfrReportDcManager sfrManager;
        private readonly ISentDCMetricsSender metricsSender;

        public SendSfrReportProtocolAbonentReceiptTaskImpl(
            [NotNull] ISfrEdokPackageGenerator packageGenerator,
            [NotNull] IWebTransportFactory webTransportFactory,
            [NotNull] ISfrReportDcManager sfrManager,
            [NotNull] ISentDCMetricsSender metricsSender)
        {
            this.packageGenerator = packageGenerator ?? throw new ArgumentNullException(nameof(packageGenerator));
            this.webTransportFactory = webTransportFactory ?? throw new ArgumentNullException(nameof(webTransportFactory));
            this.sfrManager = sfrManager ?? throw new ArgumentNullException(nameof(sfrManager));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
        }

        /// <summary>
        /// The account is checked before the organization because both are read to build the AUO. A
        /// null Organization is reported under the parameter name "Organization".
        /// </summary>
        public ISfrReportDC Execute(IAccount account, ISfrReportDC dc)
        {
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }
            
            if (dc.Organization == null)
            {
                throw new ArgumentNullException(nameof(dc.Organization));
            }
            var auo = new AUO(account.AbonentId, account.UserId, dc.Organization.OrganizationId);

            var externPackage = packageGenerator.CreateProtocolAbonentReceiptPackage(dc);

            SendTransaction(account, auo, dc, externPackage);

            return dc;
        }

        /// <summary>
        /// Creates a new extern API service for the account on each call. The service's return
        /// value is not used, so a failure shows up only as an exception from the call.
        /// </summary>
        private void SendTransaction(
            IAccount account,
            AUO auo,
            ISfrReportDC dc,
            KE.API.TransportObjects.TransportPackage.ExternPackage externPackage)
        {
            webTransportFactory
                .CreateExternApiV2Service(account)
                .SfrReportServiceApi.SendTransaction(
                    auo,
                    dc.Id,
                    externPackage);
        }
    }
}
