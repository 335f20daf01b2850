/*
 * Hands out one PrintedFormsClient per account id and caches it for two minutes, so repeated start
 * and poll calls reuse the same underlying printing-service client. On a cache miss,
 * CreateInternal asks FSprinterClientFactory for an account-specific service client. It then wraps
 * that client together with dependencies shared by every client this factory creates.
 */
using System;
using JetBrains.Annotations;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.Caching;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService
{
    public class PrintedFormsClientFactory : IPrintedFormsClientFactory
    {
        /// <summary>
        /// The attribute marks this constructor for the RoboContainer dependency container; all
        /// five arguments are required.
        /// </summary>
        [ContainerConstructor]
        public PrintedFormsClientFactory([NotNull] IPrintRequestBuilder printRequestBuilder, [NotNull] IFSprinterClientFactory fSprinterClientFactory,
                                         [NotNull] IDocumentToDriveUploader documentToDriveUploader,
                                         [NotNull] IPrintResultCreator printResultCreator, [NotNull] IKELiteCoreSettings landaNexCoreSettings)
        {
            if (printRequestBuilder == null)
                throw new ArgumentNullException("printRequestBuilder");
            if (fSprinterClientFactory == null)
                throw new ArgumentNullException("fSprinterClientFactory");
            if (documentToDriveUploader == null)
                throw new ArgumentNullException("documentToDriveUploader");
            if (printResultCreator == null)
                throw new ArgumentNullException("printResultCreator");
            if (landaNexCoreSettings == null)
                throw new ArgumentNullException("landaNexCoreSettings");
            this.printRequestBuilder = printRequestBuilder;
            this.fSprinterClientFactory = fSprinterClientFactory;
            this.documentToDriveUploader = documentToDriveUploader;
            this.printResultCreator = printResultCreator;
            this.landaNexCoreSettings = landaNexCoreSettings;
            // Each factory instance owns its own cache, so clients are shared only through the
            // same factory.
            clientsCache = new MemoryCache<Guid, IPrintedFormsClient>(TimeSpan.FromMinutes(2.0));
        }

        public IPrintedFormsClient Create(IAccount account)
        {
            if (account == null)
                throw new ArgumentNullException("account");
            // The key is account.Id alone. Two IAccount objects with the same Id share whichever
            // client was built first, including its server URI and connector.
            return clientsCache.GetOrAdd(account.Id, () => CreateInternal(account));
        }

        private IPrintedFormsClient CreateInternal(IAccount account)
        {
            var fSPrinterClientV = fSprinterClientFactory.Create(account);
            return new PrintedFormsClient(documentToDriveUploader, printRequestBuilder, fSPrinterClientV, printResultCreator, landaNexCoreSettings);
        }

        private readonly IPrintRequestBuilder printRequestBuilder;
        private readonly IFSprinterClientFactory fSprinterClientFactory;
        private readonly IDocumentToDriveUploader documentToDriveUploader;
        private readonly IMemoryCache<Guid, IPrintedFormsClient> clientsCache;
        private readonly IPrintResultCreator printResultCreator;
        private readonly IKELiteCoreSettings landaNexCoreSettings;
    }
}
