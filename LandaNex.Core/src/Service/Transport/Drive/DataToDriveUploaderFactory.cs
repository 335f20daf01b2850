/*
 * Returns the one data uploader injected at construction for every non-null account, after
 * throwing ArgumentNullException on a null one. The account does not choose or configure the
 * uploader, so all callers share the same instance.
 */
using System;
using JetBrains.Annotations;
using KE.API.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive
{
    public class DataToDriveUploaderFactory : IDataToDriveUploaderFactory
    {
        public DataToDriveUploaderFactory([NotNull] IDataToDriveUploader dataToDriveUploader)
        {
            this.dataToDriveUploader = dataToDriveUploader ?? throw new ArgumentNullException(nameof(dataToDriveUploader));
        }

        public IDataToDriveUploader CreateFor(IAccount account)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            // The uploader takes the account with every upload, so one serves all accounts.
            return dataToDriveUploader;
        }

        private readonly IDataToDriveUploader dataToDriveUploader;
    }
}
