/*
 * Holds the pieces around checking a DC through the docflow API v2. Two access-rights tasks differ
 * only in which rights they demand and in the message passed to the base. DCCheckResultRetriever
 * turns a finished CheckTask into one stored check protocol with summed error and warning counts.
 * ApiV2CheckParamsResolver maps a DC type to its DC type URN, main document type URN and check
 * program name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using KE.API;
using KE.API.ExternDocflowServiceV2;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using CheckDocument = KE.API.ExternDocflowServiceV2.TransportObjects.CheckDocument;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Checking;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    /// <summary>
    /// Checking demands both Send and Edit; the message passed to the base says the user lacks
    /// rights to check the document.
    /// </summary>
    public class VerifyCheckAccessRightsTask<TDC> : VerifyAccessRightsTask<TDC>
        where TDC : IDCWithMainDocument, IOrganizationInspectionSubjectsProvider
    {
        public VerifyCheckAccessRightsTask(IDCManager dcManager, IAccessRightsInquirerFactory accessRightsInquirerFactory)
            : base(dcManager, accessRightsInquirerFactory, "У пользователя недостаточно прав для проверки документа")
        {
        }

        protected override IEnumerable<AccessRight> RigthsToCheck => sendAndEditRights;

        /// <summary>
        /// Instance field initializers run before the base constructor, so the array is already set
        /// even if the base constructor reads RigthsToCheck.
        /// </summary>
        private readonly IEnumerable<AccessRight> sendAndEditRights = new[] {AccessRight.Send, AccessRight.Edit};
    }

    /// <summary>
    /// Sending demands only Send; the message passed to the base says the user lacks rights to send
    /// the document.
    /// </summary>
    public class VerifySendAccessRightsTask<TDC> : VerifyAccessRightsTask<TDC>
        where TDC : IDCWithMainDocument, IOrganizationInspectionSubjectsProvider
    {
        public VerifySendAccessRightsTask(IDCManager dcManager, IAccessRightsInquirerFactory accessRightsInquirerFactory)
            : base(dcManager, accessRightsInquirerFactory, "У пользователя недостаточно прав для отправки документа")
        {
        }

        protected override IEnumerable<AccessRight> RigthsToCheck => sendRights;

        private readonly IEnumerable<AccessRight> sendRights = new[] {AccessRight.Send};
    }

    public class DCCheckResultRetriever<TDC> : IDCCheckResultRetriever<TDC>
        where TDC : IDCWithMainDocument
    {
        public DCCheckResultRetriever(IDCManager dcManager, IProviderProtocolConverter providerProtocolConverter, IApiV2CheckParamsResolver apiV2CheckParamsResolver, ICheckProtocolSaver<TDC> checkProtocolSaver)
        {
            this.dcManager = dcManager;
            this.providerProtocolConverter = providerProtocolConverter;
            this.apiV2CheckParamsResolver = apiV2CheckParamsResolver;
            this.checkProtocolSaver = checkProtocolSaver;
        }

        /// <summary>
        /// The task is validated, documents included, before anything is saved, so an invalid task
        /// stores no protocol. ChangeReadState is called only when changeReadState is true.
        /// </summary>
        public void LoadAndSave(TDC dc, CheckTask checkTask, IExternDocflowApiV2Checker apiV2Checker, bool changeReadState = false)
        {
            checkTask.ValidateState(validateDocuments: true);
            SaveProtocols(checkTask.Result.Documents, dc);
            if (changeReadState)
                dcManager.ChangeReadState(false, dc);
        }

        private void SaveProtocols(List<CheckDocument> checkedDocs, TDC dc)
        {
            // Every checked document goes into a single serialized error log, which is stored as
            // UTF-8 bytes against the main document.
            var checkResults = providerProtocolConverter.SerializeToErrorLog(checkedDocs, apiV2DocumentTypesConverter);
            var protocols = GetCheckProtocols(checkedDocs).ToArray();
            // Counts are summed over the protocols of all documents; for example, protocols with 2
            // and 1 errors and 0 and 4 warnings give 3 errors and 4 warnings.
            var errorCount = protocols.Sum(x => x.Errors);
            var warningsCount = protocols.Sum(x => x.Warnings);
            // The check program comes from the constants for the static type TDC, so an unmapped
            // TDC throws NotSupportedException here.
            checkProtocolSaver.CreateAndSaveCheckProtocol(dc, dc.MainDocument, apiV2CheckParamsResolver.GetConstantsFor(typeof(TDC)).CheckProgram, System.Text.Encoding.UTF8.GetBytes(checkResults), errorCount, warningsCount, null, null, ContentType.Unknown);
        }

        private IEnumerable<CheckProtocol> GetCheckProtocols(List<CheckDocument> checkedDocs)
        {
            // A null document list, or a document whose Protocols is null, adds nothing, so the
            // counts can be zero.
            return checkedDocs == null ? Enumerable.Empty<CheckProtocol>() : checkedDocs.SelectMany(x => x.Protocols ?? Enumerable.Empty<CheckProtocol>());
        }

        private readonly IDCManager dcManager;
        private readonly IProviderProtocolConverter providerProtocolConverter;
        private readonly IApiV2CheckParamsResolver apiV2CheckParamsResolver;
        private readonly ICheckProtocolSaver<TDC> checkProtocolSaver;
        private readonly ApiV2DocumentTypesConverter apiV2DocumentTypesConverter = new ApiV2DocumentTypesConverter();
    }

    public class CheckParamsCollection
    {
        public CheckParamsCollection(string dcType, string mainDocumentType, string checkProgram)
        {
            DCType = dcType;
            MainDocumentType = mainDocumentType;
            CheckProgram = checkProgram;
        }

        public string DCType { get; }

        public string MainDocumentType { get; }

        public string CheckProgram { get; }
    }

    public class ApiV2CheckParamsResolver : IApiV2CheckParamsResolver
    {
        public ApiV2CheckParamsResolver()
        {
            // Keys are interface types, so concrete DC classes are resolved by the assignability
            // pass below.
            dcTypeMap = new Dictionary<Type, CheckParamsCollection>
                {
                    {typeof(IFssDC), new CheckParamsCollection("urn:docflow:fss-report", "urn:document:fss-report", "dc.api.v2.fss")},
                    {typeof(IStatReportDC), new CheckParamsCollection("urn:docflow:stat-report", "urn:document:stat-report", "dc.api.v2.stat")}
                };
        }

        [NotNull]
        public CheckParamsCollection GetConstantsFor(Type tDCType)
        {
            if (tDCType == null)
                throw new ArgumentNullException(nameof(tDCType));
            CheckParamsCollection res;
            // An exact key match is tried first and returned directly.
            dcTypeMap.TryGetValue(tDCType, out res);
            if (res != null)
                return res;
            // Otherwise the first entry whose key type is assignable from the requested type is
            // returned; for a type implementing both interfaces, the dictionary's enumeration
            // order decides which one.
            foreach (var item in dcTypeMap)
            {
                if (item.Key.IsAssignableFrom(tDCType))
                {
                    return item.Value;
                }
            }
            // The message says no constants are defined for the DC type and names it.
            throw new NotSupportedException("Не заданы константы для типа ДО " + tDCType.Name);
        }

        private readonly Dictionary<Type, CheckParamsCollection> dcTypeMap;
    }
}
