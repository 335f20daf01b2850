using System;
using JetBrains.Annotations;
using KE.API.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    /// <summary>
    /// Builds one raw-data uploader per account; the link extractor is shared across all accounts,
    /// while the drive info service and client are created per account.
    /// </summary>
    public class DataToDriveUploaderFactory : IDataToDriveUploaderFactory
    {
        /// <summary>
        /// Every dependency is checked here, so later calls can use the fields without null checks.
        /// </summary>
        public DataToDriveUploaderFactory(
            [NotNull] IDriveInfoServiceFactory driveInfoServiceFactory,
            [NotNull] IDriveClientProvider driveClientProvider,
            [NotNull] IDriveServiceLinkExtractor driveServiceLinkExtractor)
        {
            this.driveInfoServiceFactory = driveInfoServiceFactory ?? throw new ArgumentNullException(nameof(driveInfoServiceFactory));
            this.driveClientProvider = driveClientProvider ?? throw new ArgumentNullException(nameof(driveClientProvider));
            this.driveServiceLinkExtractor = driveServiceLinkExtractor ?? throw new ArgumentNullException(nameof(driveServiceLinkExtractor));
        }

        public IDataToDriveUploader CreateFor(IAccount account)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            // The info service and client are both bound to the same account, so uploads and
            // service lookups run under one identity.
            var driveInfoService = driveInfoServiceFactory.CreateFor(account);
            var driveClient = driveClientProvider.CreateFor(account);
            // A new uploader is returned on each call; nothing is cached between accounts or
            // calls.
            return new DataToDriveUploader(driveInfoService, driveClient, driveServiceLinkExtractor);
        }

        private readonly IDriveInfoServiceFactory driveInfoServiceFactory;
        private readonly IDriveClientProvider driveClientProvider;
        private readonly IDriveServiceLinkExtractor driveServiceLinkExtractor;
    }
}
