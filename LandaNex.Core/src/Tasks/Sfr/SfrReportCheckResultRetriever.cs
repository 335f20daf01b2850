/*
 * Applies the result of a finished SFR report check to the DC. After the check task state is
 * validated, the existing provider protocols are noted and the contents of the checked documents
 * are downloaded and written into the DC. The check result is then serialized into an error log
 * and saved as a new protocol, and the earlier protocols are removed. Finally the DC status is
 * updated from the saved result, and the read state is changed if the caller asked for it.
 */
using System;
using System.Collections.Generic;
using System.Text;

using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.TransportObjects;
using CheckDocument = KE.API.ExternDocflowServiceV2.TransportObjects.CheckDocument;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.ContentsHttpDownloader;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Sfr;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public class SfrReportCheckResultRetriever : ISfrReportCheckResultRetriever
    {
        public SfrReportCheckResultRetriever(
            [NotNull] ISfrReportDcManager sfrDcManager,
            [NotNull] ISfrReportDocumentsContentsUpdater reportDocumentsContentsUpdater,
            [NotNull] ICheckResultRetriever checkResultRetriever,
            [NotNull] ISfrReportCheckResultsSaver reportCheckResultsSaver,
            [NotNull] ISfrReportDCStatusUpdater dcStatusUpdater)
        {
            this.sfrDcManager = sfrDcManager ?? throw new ArgumentNullException(nameof(sfrDcManager));
            this.reportDocumentsContentsUpdater = reportDocumentsContentsUpdater ?? throw new ArgumentNullException(nameof(reportDocumentsContentsUpdater));
            this.checkResultRetriever = checkResultRetriever ?? throw new ArgumentNullException(nameof(checkResultRetriever));
            this.reportCheckResultsSaver = reportCheckResultsSaver ?? throw new ArgumentNullException(nameof(reportCheckResultsSaver));
            this.dcStatusUpdater = dcStatusUpdater ?? throw new ArgumentNullException(nameof(dcStatusUpdater));
        }

        public void LoadAndSave(ISfrReportDC dc, CheckTask checkTask, IContentsHttpDownloader contentsHttpDownloader, bool changeReadState = false)
        {
            // Validation comes before any download or change to the DC, so if it throws, nothing
            // has been modified.
            checkTask.ValidateState(true);

            LoadAndSaveInternal(dc, checkTask, contentsHttpDownloader, changeReadState);
        }

        private void LoadAndSaveInternal([NotNull] ISfrReportDC dc, [NotNull] CheckTask checkTask, [NotNull] IContentsHttpDownloader contentsHttpDownloader, bool changeReadState)
        {
            // A task without a result is reported as a null checkTask argument, with a message
            // saying the task holds no check results.
            if(checkTask.Result == null)
                throw new ArgumentNullException(nameof(checkTask), "Задача по проверке отчета не содержит результатов проверки");

            // Existing protocols are captured before the new one is saved, so the removal step
            // later touches only documents that were on the DC before this run.
            var previousProviderProtocols = dc.FindDocuments<IProviderProtocol>();

            var checkDocsWithContentsAndSizes = checkResultRetriever.LoadContentsForCheckResult(checkTask.Result, contentsHttpDownloader);

            reportDocumentsContentsUpdater.UpdateContentsFor(dc, checkDocsWithContentsAndSizes);

            // The result returned by the saver drives the status update below, so saving must come
            // before dcStatusUpdater.Update.
            var landaNexCheckResult = SaveProtocols(checkTask.Result.Documents, dc);

            // Old protocols are removed only after the new one is saved, so if saving throws, the
            // DC keeps its previous protocols.
            RemovePreviousProviderProtocols(previousProviderProtocols);

            dcStatusUpdater.Update(dc, landaNexCheckResult);

            // This step runs only when the caller asks for it (the parameter defaults to false).
            // The DC is then passed alone in a one-element array, with false as the state
            // argument.
            if(changeReadState)
                sfrDcManager.ChangeReadState(false, new[] {dc});
        }

        private LandaNexCheckResult SaveProtocols([NotNull] List<CheckDocument> checkedDocs, [NotNull] ISfrReportDC dc)
        {
            var protocolRetriever = new ProviderProtocolConverter();
            // All checked documents are serialized into a single error log string, with their
            // types mapped by the API v2 converter. That string is stored as UTF-8 bytes.
            var errorLogString = protocolRetriever.SerializeToErrorLog(checkedDocs, apiV2DocumentTypesConverter);
            return reportCheckResultsSaver.Save(dc, sfrDcManager, Encoding.UTF8.GetBytes(errorLogString));
        }

        private void RemovePreviousProviderProtocols([NotNull] List<IProviderProtocol> previousProviderProtocols)
        {
            foreach(var previousProtocol in previousProviderProtocols)
                sfrDcManager.RemoveDocument(previousProtocol);
        }

        private readonly ISfrReportDcManager sfrDcManager;
        private readonly ISfrReportDocumentsContentsUpdater reportDocumentsContentsUpdater;
        private readonly ICheckResultRetriever checkResultRetriever;
        private readonly ISfrReportDCStatusUpdater dcStatusUpdater;
        private readonly ISfrReportCheckResultsSaver reportCheckResultsSaver;

        /// <summary>
        /// One converter instance is created per retriever and reused on every call.
        /// </summary>
        private readonly ApiV2DocumentTypesConverter apiV2DocumentTypesConverter = new ApiV2DocumentTypesConverter();
    }
}
