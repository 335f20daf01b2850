/*
 * Creates letter document circulations and stores their content through the NHibernate service.
 * Both public creators build the circulation object, persist it with SaveOrUpdate, report the
 * organization assignment to the logger, and then hand off to CreateBodyAndAttachments. That
 * method saves one letter document for the body and one attachment document per file, each
 * followed by its content info row. SetStatus changes the status of an existing PFR letter and
 * saves it. On both creation paths the body and attachments are saved only after their circulation
 * has been saved.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class LetterDCManager : DCManager<LetterDCBase>, ILetterDCManager
    {
        /// <summary>
        /// Receives the circulation id and its organization right after each circulation is saved,
        /// on both creation paths.
        /// </summary>
        private readonly IDCOrganizationAssigningLogger logger;

        public LetterDCManager(INHibernateService hibernateService, IDocumentContentManager documentContentManager, IDCOrganizationAssigningLogger logger)
            : base(hibernateService, documentContentManager)
        {
            this.logger = logger;
        }

        [NotNull]
        public PfrLetterDC CreatePfrLetter(Guid dcId, PfrLetterDirection letterDirection, IPFROrganization pfrOrganization, PFRInspection pfrInspection, DateTime createTime, string letterTopic, string letterCategory, Guid? parentLetterDCId, IDocumentProxyWithContentType letterBody, IEnumerable<IFileDocumentProxy> letterAttachments)
        {
            // Only the direction and organization are checked here. A null inspection is stored as
            // is, and the subject and body are checked later in CreateBodyAndAttachments.
            if (letterDirection == null)
                throw new ArgumentNullException("letterDirection");
            if (pfrOrganization == null)
                throw new ArgumentNullException("pfrOrganization");
            var pfrLetterDc = new PfrLetterDC(dcId, createTime)
                {
                    PfrOrganization = pfrOrganization,
                    PfrInspection = pfrInspection,
                    LetterDirection = letterDirection
                };
            hibernateService.SaveOrUpdate(pfrLetterDc);
            logger.Log(dcId, pfrOrganization);
            // The category is passed on only for PFR letters; CreateLetter passes null in its
            // place.
            CreateBodyAndAttachments(pfrLetterDc, createTime, letterTopic, letterCategory, parentLetterDCId, letterBody, letterAttachments);
            return pfrLetterDc;
        }

        [NotNull]
        public LetterDC CreateLetter(Guid dcId, DateTime creationTime, LetterDCStatus initialStatus, IOrganization organization, LetterContact sender, LetterContact recipient, Guid? parentLetterDCId, string letterSubject, IDocumentProxyWithContentType letterBody, IEnumerable<IFileDocumentProxy> letterAttachments)
        {
            var letterDC = new LetterDC(dcId, creationTime)
                {
                    Sender = sender,
                    Recipient = recipient,
                    Organization = organization,
                };
            // The status is set through SetStatus before the first save, so the saved row already
            // carries it.
            letterDC.SetStatus(initialStatus);
            hibernateService.SaveOrUpdate(letterDC);
            logger.Log(dcId, organization);
            CreateBodyAndAttachments(letterDC, creationTime, letterSubject, null, parentLetterDCId, letterBody, letterAttachments);
            return letterDC;
        }

        public void SetStatus(PfrLetterDC dc, PfrLetterDCStatus status)
        {
            dc.LetterStatus = status;
            hibernateService.Save(dc);
        }

        /// <summary>
        /// These checks run after the caller has saved and logged the circulation, so a null
        /// subject or body throws only once that record has been handed to SaveOrUpdate.
        /// </summary>
        private void CreateBodyAndAttachments(IDC letterDC, DateTime creationTime, [NotNull] string letterSubject, [CanBeNull] string letterCategory, [CanBeNull] Guid? parentLetterDCId, [NotNull] IDocumentProxyWithContentType letterBody, [CanBeNull] IEnumerable<IFileDocumentProxy> letterAttachments)
        {
            if (letterSubject == null)
                throw new ArgumentNullException("letterSubject");
            if (letterBody == null)
                throw new ArgumentNullException("letterBody");

            // The body content keeps the id of its proxy. The document row and its content info
            // row are written by separate Save calls.
            IDocumentContent documentContent = new DocumentContent(letterBody.Id, letterBody.Data);
            var letterDocument = new LetterDocument(letterDC, documentContent, letterSubject, letterCategory, parentLetterDCId, letterBody.ContentType, creationTime);
            hibernateService.Save(letterDocument);
            hibernateService.Save(documentContent.ToDocumentContentInfo());

            // A null attachment list means no attachments; an empty list saves nothing either.
            if (letterAttachments == null)
                return;
            foreach (IFileDocumentProxy letterAttachment in letterAttachments)
            {
                IDocumentContent attachmentContent = new DocumentContent(letterAttachment.Id, letterAttachment.Data);
                // Every attachment gets the circulation's creation time rather than a time of its
                // own, and takes its name from the proxy's file name.
                var letterAttachmentDocument = new LetterAttachmentDocument(letterDC, attachmentContent, letterAttachment.FileName, creationTime);
                hibernateService.Save(letterAttachmentDocument);
                hibernateService.Save(attachmentContent.ToDocumentContentInfo());
            }
        }
    }
}
