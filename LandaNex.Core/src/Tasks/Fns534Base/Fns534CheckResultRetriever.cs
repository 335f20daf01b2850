/*
 * Base for loading FNS-534 check results into a document circulation. It validates the warrant
 * state, loads the checked documents' contents through the API checker and updates the
 * circulation's documents. It then saves new provider protocols, replaces the old ones and updates
 * the status. Subclasses supply only WarrantDocumentType, the type string used throughout to split
 * warrant documents from report documents. LoadAndSave is the public entry; LoadAndSaveInternal is
 * protected so subclasses can run the same steps after their own validation.
 */
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2;
using KE.API.ExternDocflowServiceV2.CheckResultDescriptions;
using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base
{
    public abstract class Fns534CheckResultRetriever<TDC> : IDCCheckResultRetriever<TDC>
        where TDC : IFns534DC
    {
        /// <summary>
        /// Compared by exact string equality with CheckDocument.Type, both when detecting a warrant
        /// and when splitting the protocols.
        /// </summary>
        public abstract string WarrantDocumentType { get; }

        protected Fns534CheckResultRetriever([NotNull] IFnsManager fnsDcManager,
                                             [NotNull] IDocumentsContentsUpdater<TDC> documentsContentsUpdater,
                                             [NotNull] ICheckResultsSaver checkResultsSaver,
                                             [NotNull] ICheckResultsWarrantValidator checkResultsWarrantValidator,
                                             [NotNull] IDCStatusUpdater<TDC> dcStatusUpdater)
        {
            this.fnsDcManager = fnsDcManager;
            this.documentsContentsUpdater = documentsContentsUpdater;
            this.checkResultsSaver = checkResultsSaver;
            this.checkResultsWarrantValidator = checkResultsWarrantValidator;
            this.dcStatusUpdater = dcStatusUpdater;
        }

        public void LoadAndSave(TDC dc, CheckTask checkTask, IExternDocflowApiV2Checker apiV2Checker, bool changeReadState = false)
        {
            // The warrant check runs first and gets no error callback (null), so it can throw
            // before ValidateState is reached.
            ThrowIfWarrantNotFound(checkTask, dc.Organization, null);
            checkTask.ValidateState(true);
            LoadAndSaveInternal(dc, checkTask, apiV2Checker, changeReadState);
        }

        protected void LoadAndSaveInternal([NotNull] TDC dc,
                                           [NotNull] CheckTask checkTask,
                                           [NotNull] IExternDocflowApiV2Checker apiV2Checker,
                                           bool changeReadState)
        {
            // Result is dereferenced several times below, so a missing result is rejected up front
            // with an ArgumentNullException naming checkTask.
            if(checkTask.Result == null)
                throw new System.ArgumentNullException("checkTask", "Задача по проверке отчета не содержит результатов проверки");

            // Existing protocols are captured before SaveProtocols runs, so that only these are
            // removed at the end and not the ones added now.
            var previousProviderProtocols = dc.FindDocuments<IProviderProtocol>();
            var checkedDocs = apiV2Checker.LoadContentsForCheckResult(checkTask.Result);
            var needWarrantFlag = GetNeedWarrantFlag(checkTask.Result,
                                                     checkedDocs);
            documentsContentsUpdater.UpdateContentsFor(dc,
                                                       checkedDocs,
                                                       needWarrantFlag);

            // New protocols are saved before the old ones and the pending document are removed,
            // and the status update below uses the check result returned here.
            var checkResult = SaveProtocols(checkTask.Result.Documents,
                                            dc);

            // Removes the CheckResultsPendingDocument from the circulation once the new results
            // are stored.
            fnsDcManager.RemoveDocument<CheckResultsPendingDocument>(dc);
            RemovePreviousProviderProtocols(previousProviderProtocols);

            dcStatusUpdater.UpdateDCStatus(dc,
                                           checkResult);
            // Only when the caller asks for it, the read state is set to false through the
            // manager.
            if(changeReadState)
                fnsDcManager.ChangeReadState(false, dc);
        }

        protected void ThrowIfWarrantNotFound(CheckTask checkTask, IOrganization organization, System.Action<ISessionContainer> processErrorWithTransaction)
            => checkResultsWarrantValidator.ValidateCheckResultWarrant(checkTask,
                                                                       organization,
                                                                       processErrorWithTransaction);

        /// <summary>
        /// Order of precedence: an explicit NeedWarrantFlag in an FNS check result description
        /// wins. Otherwise the result is Yes if a checked document of WarrantDocumentType has
        /// non-null content, else No. Example: a description flag of AutoNo maps to UserDecides
        /// through the switch below, even when a warrant document is present.
        /// </summary>
        private NeedWarrantFlag GetNeedWarrantFlag(DocflowCheckResult result, Dictionary<CheckDocument, IDataWithSize> checkedDocs)
        {
            // Проверяем,что факт:
            //1. присутствия доверенности определен автоматически или
            //2. Сама доверенность присутствует
            if(result.TDescription is IFnsCheckResultDescription description)
            {
                if(description.NeedWarrantFlag.HasValue)
                    return GetNeedWarrantFlag(description.NeedWarrantFlag.Value);
            }
            // Takes the first warrant entry's content, so a warrant entry whose content is null
            // counts as absent.
            if(checkedDocs.Where(d => d.Key.Type == WarrantDocumentType).Select(d => d.Value).FirstOrDefault() != null)
                return NeedWarrantFlag.Yes;
            return NeedWarrantFlag.No;
        }

        /// <summary>
        /// Reports are all documents not of WarrantDocumentType and are serialized even when there
        /// are none. The warrant log is built only if at least one warrant document exists;
        /// otherwise null goes to the saver.
        /// </summary>
        private LandaNexCheckResult SaveProtocols(List<CheckDocument> checkedDocs, TDC dc)
        {
            var converter = new ProviderProtocolConverter();

            var reports = checkedDocs.Where(doc => doc.Type != WarrantDocumentType);
            var fileContentBytes = converter.SerializeToErrorLog(reports, apiV2DocumentTypesConverter);

            var warrants = checkedDocs.Where(doc => doc.Type == WarrantDocumentType).ToArray();
            string warrantFileContentBytes = null;
            if(warrants.Any())
                warrantFileContentBytes = converter.SerializeToErrorLog(warrants, apiV2DocumentTypesConverter);

            // Both serialized logs are encoded as UTF-8. The null check keeps a missing warrant
            // log as null instead of encoding it.
            return checkResultsSaver.Save(dc, fnsDcManager, System.Text.Encoding.UTF8.GetBytes(fileContentBytes), warrantFileContentBytes == null ? null : System.Text.Encoding.UTF8.GetBytes(warrantFileContentBytes));
        }

        private void RemovePreviousProviderProtocols(List<IProviderProtocol> previousProviderProtocols)
        {
            // A null list is tolerated and simply skipped.
            if(previousProviderProtocols == null)
                return;
            foreach(var protocol in previousProviderProtocols)
                fnsDcManager.RemoveDocument(protocol);
        }

        /// <summary>
        /// Maps the API option to the local flag: No and Yes map directly, and every other value,
        /// such as AutoNo, becomes UserDecides.
        /// </summary>
        private NeedWarrantFlag GetNeedWarrantFlag(CheckWarrantOption checkWarrantOption)
        {
            switch(checkWarrantOption)
            {
            case CheckWarrantOption.No:
                return NeedWarrantFlag.No;
            case CheckWarrantOption.Yes:
                return NeedWarrantFlag.Yes;
            default:
                return NeedWarrantFlag.UserDecides;
            }
        }

        private readonly IFnsManager fnsDcManager;
        private readonly IDCStatusUpdater<TDC> dcStatusUpdater;
        private readonly IDocumentsContentsUpdater<TDC> documentsContentsUpdater;
        private readonly ICheckResultsSaver checkResultsSaver;
        private readonly ICheckResultsWarrantValidator checkResultsWarrantValidator;

        /// <summary>
        /// Created once per instance and passed to every SerializeToErrorLog call to convert the
        /// API document types.
        /// </summary>
        private readonly ApiV2DocumentTypesConverter apiV2DocumentTypesConverter = new ApiV2DocumentTypesConverter();
    }
}
