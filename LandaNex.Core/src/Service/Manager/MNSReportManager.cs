/*
 * Adds MNS-report operations to FnsReportManager: setting the report's file name, attaching
 * confirmation, protocol and notification documents, and recording the cryptography type. Each
 * attachment goes through the base AddDocument with a factory that builds the typed document
 * around the DC. Only protocols are checked for an existing document with the same id, and only
 * confirmations also change and save the DC.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using IAccount = TelnoVik.GARLENOR.LandaNex.Core.Data.IAccount;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class MNSReportManager : FnsReportManager<MNSReportDC>, IMNSReportManager
    {
        private readonly IDocumentSigner documentSigner;

        public MNSReportManager(INHibernateService hibernateService, ISubjectManager subjectManager, IAccountManager accountManager,
                                IDocumentSigner documentSigner, IDocumentContentHashManager documentContentHashManager,
                                IFnsDocumentFilenameManager fnsDocumentFilenameManager,
                                TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.IFormatsDocumentGetter formatsDocumentGetter,
                                IDocumentContentManager documentContentManager,
                                IFnsReportConstraintsChecker constraintsChecker,
                                INdsAttachmentsFileNameChecker ndsAttachmentsFileNameChecker,
                                TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport.IFnsReportMriCodeExistanceChecker mriCodeExistanceChecker,
                                IDCOrganizationAssigningLogger logger,
                                IReportContentPreviewManager reportContentPreviewManager,
                                TelnoVik.GARLENOR.LandaNex.Tools.Classification.IFormsClassification formsClassification)
            : base(
                hibernateService
                , subjectManager
                , accountManager
                , documentContentHashManager
                , fnsDocumentFilenameManager
                , formatsDocumentGetter
                , documentContentManager
                , constraintsChecker
                , ndsAttachmentsFileNameChecker
                , mriCodeExistanceChecker
                , logger
                , reportContentPreviewManager
                , formsClassification
            )
        {
            this.documentSigner = documentSigner;
        }


        /// <summary>
        /// The name is registered with FnsDocumentFilenameManager only when not already known,
        /// using the value the report holds after SetFileName. The report is saved either way.
        /// </summary>
        public void AssignFileName(MNSReportDC dc, string fileName)
        {
            IReport report = dc.GetReport();
            report.SetFileName(fileName);
            if (!FnsDocumentFilenameManager.Contains(report.FileName))
            {
                FnsDocumentFilenameManager.SaveFilename(report);
            }

            hibernateService.Save(report);
        }

        /// <summary>
        /// No duplicate check is made. Each confirmation overwrites the DC's SendTime with its own
        /// send time and saves the DC.
        /// </summary>
        public Confirmation AddConfirmation(MNSReportDC dc, IDocumentProxy documentProxy, DateTime sendTime, DateTime packageDateTime)
        {
            Confirmation confirmation = AddDocument(
                documentProxy
                , content => new Confirmation(dc, content, sendTime, packageDateTime));

            dc.SendTime = sendTime;
            hibernateService.SaveOrUpdate(dc);
            return confirmation;
        }

        /// <summary>
        /// Throws DocumentAlreadyExistException before adding when the DC already has a document
        /// with the proxy's id.
        /// </summary>
        public Protocol AddProtocol(MNSReportDC dc, IDocumentProxy documentProxy, DateTime createTime)
        {
            CheckDocumentDoesNotExist(dc, documentProxy);
            return AddDocument(
                documentProxy
                , content => new Protocol(dc, content, createTime));
        }

        /// <summary>
        /// Unlike protocols, notifications are added without a duplicate-id check.
        /// </summary>
        public TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport.FnsGprNotification AddNotification(MNSReportDC dc, IDocumentProxy documentProxy, DateTime createTime)
        {
            return AddDocument(
                documentProxy
                , content => new TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport.FnsGprNotification(dc, content, createTime));
        }


        /// <summary>
        /// Only the type's Name is stored on the DC.
        /// </summary>
        public void AssignCryptographyType(MNSReportDC dc, TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography.CryptographyType cryptographyType)
        {
            dc.CryptographyType = cryptographyType.Name;
            hibernateService.SaveOrUpdate(dc);
        }

        /// <summary>
        /// Returns the DC unsaved. Persisting it is left to the caller.
        /// </summary>
        protected override MNSReportDC CreateEmpty(Guid id, DateTime dateTime)
        {
            return new MNSReportDC(id, dateTime);
        }

        /// <summary>
        /// Duplicates are detected by document id alone, not by content.
        /// </summary>
        private static void CheckDocumentDoesNotExist(DC dc, IDocumentProxy documentProxy)
        {
            Guid documentId = documentProxy.Id;
            if (dc.FindDocument(documentId) != null)
                throw new DocumentAlreadyExistException(dc, documentId);
        }
    }
}
