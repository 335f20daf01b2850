/*
 * Downloads the warrant file for a check result and wraps it as WarrantInfoData marked
 * NeedWarrantFlag.Need. The link is the ContentUri of the first document typed as a warrant, and
 * the download uses a drive client created for the account of the given dc.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters.Extractors
{
    public class WarrantInfoDataRequester : IWarrantInfoDataRequester
    {
        public WarrantInfoDataRequester([NotNull] IDriveClientProvider driveClientProvider)
        {
            this.driveClientProvider = driveClientProvider ?? throw new ArgumentNullException(nameof(driveClientProvider));
        }

        public WarrantInfoData RequestWarrantFor(IDC dc, LandaNexCheckResultInfo checkResultInfo)
        {
            // The drive client is created before the link is looked up, because the target
            // expression is evaluated before the Download argument.
            var contentBlob = driveClientProvider.CreateFor(dc.GetAccount()).Download(GetWarrantLink(checkResultInfo));
            return new WarrantInfoData(NeedWarrantFlag.Need, contentBlob);
        }

        private string GetWarrantLink(LandaNexCheckResultInfo checkResultInfo)
        {
            var warrantLink = checkResultInfo.Documents.FirstOrDefault(x => x.DocumentType == LandaNexDocumentType.Warrant)?.ContentUri;

            // A missing warrant document and a warrant without a ContentUri both end here with
            // ApplicationException.
            if (warrantLink == null)
                throw new ApplicationException("Не найдено ссылки на скачивание файла деверенности, Обратитесь в тех. поддержку.");

            return warrantLink.ToString();
        }

        private readonly IDriveClientProvider driveClientProvider;
    }
}
