/*
 * SOAP-based sender. It resolves an IKEWebService for the account through the web transport
 * factory and passes it to a subclass-specific SendPackage overload. For error reports it fetches
 * server info from the same kind of service.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4
{
    public abstract class PackageFormat4Sender_Soap : PackageFormat4SenderBase
    {
        protected PackageFormat4Sender_Soap([JetBrains.Annotations.NotNull] IDCManager dcManager, IReceivedPackageManager receivedPackageManager, IWebTransportFactory webTransportFactory)
            : base(dcManager, receivedPackageManager)
        {
            this.webTransportFactory = webTransportFactory;
        }

        protected override SendPackageFormat4Response SendPackage(IAccount account, byte[] data, ISubject sender)
        {
            // A new service instance is created per send.
            IKEWebService webService = CreateWebService(account);
            return SendPackage(webService, data, sender);
        }

        protected override ServerInfo GetServerInfo(IAccount account)
        {
            // Called only while building the error exception. It creates another service and makes
            // a further server call, which can itself fail.
            return CreateWebService(account).GetServerInfo();
        }

        private IKEWebService CreateWebService(IAccount account)
        {
            return webTransportFactory.CreateWebService(account);
        }

        protected abstract SendPackageFormat4Response SendPackage(IKEWebService webService, byte[] data, ISubject sender);

        private readonly IWebTransportFactory webTransportFactory;
    }
}
