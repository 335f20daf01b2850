/*
 * Requests a Format4 package from the server and turns the response bytes into a Package. The base
 * class creates a web service for the account and passes it to the subclass's RequestPackage. It
 * then deserializes the bytes that come back with the injected transformer. Subclasses decide only
 * which service call returns the bytes.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4
{
    public interface IPackageFormat4Requester
    {
        [NotNull]
        Package Request([NotNull] IAccount account, [NotNull] PackageInfo packageInfo);
    }

    public abstract class PackageFormat4RequesterBase : IPackageFormat4Requester
    {
        protected PackageFormat4RequesterBase([NotNull] IWebTransportFactory webTransportFactory, [NotNull] IPackageTransformerFormat4 packageTransformer)
        {
            // Both dependencies are checked here, so Request can use them without further null
            // checks.
            if(webTransportFactory == null) throw new ArgumentNullException(nameof(webTransportFactory));
            if(packageTransformer == null) throw new ArgumentNullException(nameof(packageTransformer));
            this.webTransportFactory = webTransportFactory;
            this.packageTransformer = packageTransformer;
        }

        public Package Request(IAccount account, PackageInfo packageInfo)
        {
            if(account == null) throw new ArgumentNullException(nameof(account));
            if(packageInfo == null)
                throw new ArgumentNullException(nameof(packageInfo));
            // A new web service is created on every call, bound to this account.
            IKEWebService webService = webTransportFactory.CreateWebService(account);
            byte[] responsePackage = RequestPackage(webService, account, packageInfo);
            // The subclass must return a complete serialized Format4 package. A subclass result
            // that the transformer cannot deserialize surfaces here.
            return packageTransformer.Deserialize(responsePackage);
        }

        protected abstract byte[] RequestPackage(IKEWebService webService, IAccount account, PackageInfo packageInfo);

        private readonly IWebTransportFactory webTransportFactory;
        private readonly IPackageTransformerFormat4 packageTransformer;
    }
}
