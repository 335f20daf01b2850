/*
 * Builds and saves a letter document circulation from letter data inside one committed session
 * container. It chooses a path by data type. PFR letters resolve the account's PFR organization
 * and the UPFR inspection for its code, require that inspection to be the recipient, and create a
 * PFR letter. FNS letters save the sender and recipient contacts, give the body and attachments
 * document ids, and create a plain letter. Both paths encode the body in Windows-1251 and share
 * one new id and one UTC creation time, and any other data type throws.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Letter;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using LandaNex.Common.Tools.Attributes;
using System;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
    [InstanceIsThreadSafe]
    public class LetterUtility : ILetterUtility
    {
        private readonly ISessionContainerFactory sessionFactory;

        /// <summary>
        /// Resolves the session factory from the global container instance.
        /// </summary>
        public LetterUtility()
            : this(KEContainer.Instance.Get<ISessionContainerFactory>())
        {
        }

        public LetterUtility(ISessionContainerFactory sessionFactory)
        {
            this.sessionFactory = sessionFactory;
        }

        public LetterDCBase CreateLetterDC(ILetterData letterData)
        {
            // The container is disposed when the method returns or throws.
            using (var sessionContainer = sessionFactory.GetSessionCommitedContainer(concurrentTransaction: false))
            {
                var dcId = Guid.NewGuid();
                var createTime = DateTime.UtcNow;
                // The body is encoded once here and passed as bytes to either path.
                var letterBodyContent = letterData.Content.Encode(RussianEncodings.Enc1251, false);
                LetterDCBase letterDC;
                if (letterData is PfrLetterData)
                {
                    var pfrLetterSubjects = GetPfrLetterSubjects(sessionContainer, (PfrLetterData)letterData);
                    letterDC = CreatePfrLetterDC(sessionContainer, (PfrLetterData)letterData, pfrLetterSubjects, dcId, createTime, letterBodyContent);
                }
                else if (letterData is FnsLetterData)
                {
                    letterDC = CreateLetterDC(sessionContainer, dcId, (FnsLetterData)letterData, letterBodyContent, createTime);
                }
                else
                    throw new ApplicationException("Неизвестный тип письма");
                return letterDC;
            }
        }

        /// <summary>
        /// Holds the organization and inspection found by one lookup so the PFR creation step
        /// receives both together.
        /// </summary>
        private class PfrLetterSubjects
        {
            public PfrLetterSubjects(IPFROrganization organization, PFRInspection inspection)
            {
                Organization = organization;
                Inspection = inspection;
            }

            public IPFROrganization Organization { get; private set; }
            public PFRInspection Inspection { get; private set; }
        }

        [NotNull]
        private static LetterDCBase CreateLetterDC(ISessionContainer sessionContainer, Guid dcId, FnsLetterData letterData, byte[] bodyContent, DateTime createTime)
        {
            // The body gets document number 1 and attachments start at 3, so number 2 is not
            // assigned here.
            var letterDM = PrepareLetterBody(dcId, bodyContent);
            var attachments = PrepareLetterAttachments(dcId, letterData.Attachments);
            var sender = SaveLetterContact(sessionContainer, letterData.Sender);
            var recipient = SaveLetterContact(sessionContainer, letterData.Recipient);
            var account = letterData.AccountOrganization;
            // New letters always start as NotSended.
            LetterDCStatus status = LetterDCStatus.NotSended;
            var letterManager = sessionContainer.Get<ILetterDCManager>();
            return letterManager.CreateLetter(dcId, createTime, status, account, sender, recipient, letterData.ParentLetterDCId, letterData.Topic, letterDM, attachments);
        }

        private static IDocumentProxyWithContentType PrepareLetterBody(Guid dcId, byte[] bodyContent)
        {
            return DocumentProxyFactory.Create(DocumentIDGenerator.GetDocumentID(dcId, 1), bodyContent, Data.DocumentCirculations.ContentType.Plain1251);
        }

        [CanBeNull]
        private static System.Collections.Generic.IEnumerable<IFileDocumentProxy> PrepareLetterAttachments(Guid dcId, [CanBeNull] System.Collections.Generic.ICollection<IFileDocumentProxy> attachments)
        {
            // Null attachments give null rather than an empty list, and an empty collection gives
            // an empty list.
            if (attachments == null)
                return null;
            // For example, three attachments get document numbers 3, 4 and 5 in their enumeration
            // order.
            var attachmentNumber = 3;
            System.Collections.Generic.IList<IFileDocumentProxy> result = new System.Collections.Generic.List<IFileDocumentProxy>(attachments.Count);
            foreach (var attachment in attachments)
            {
                var dmfAttachment = DocumentProxyFactory.Create(DocumentIDGenerator.GetDocumentID(dcId, attachmentNumber++), attachment.Content, attachment.FileName);
                result.Add(dmfAttachment);
            }
            return result;
        }

        [CanBeNull]
        private static LetterContact SaveLetterContact(ISessionContainer sessionContainer, [CanBeNull] LetterContact letterContact)
        {
            // A missing contact stays null; otherwise the contact returned by SaveOrUpdate is used
            // for the letter.
            if (letterContact == null)
                return null;
            return sessionContainer.Get<ILetterContactManager>().SaveOrUpdate(letterContact);
        }

        private static LetterDCBase CreatePfrLetterDC(ISessionContainer sessionContainer, PfrLetterData letterData, PfrLetterSubjects pfrLetterSubjects, Guid dcId, DateTime createTime, byte[] bodyContent)
        {
            // Unlike the FNS path, the body is created without a generated document id, and
            // attachments are passed through unchanged.
            var letterBody = DocumentProxyFactory.Create(bodyContent, Data.DocumentCirculations.ContentType.Plain1251);
            // PFR letters made here always go in the ToUpfr direction.
            PfrLetterDirection direction = PfrLetterDirection.ToUpfr;
            var pfrLetter = sessionContainer.Get<ILetterDCManager>().CreatePfrLetter(dcId, direction, pfrLetterSubjects.Organization, pfrLetterSubjects.Inspection, createTime, letterData.Topic, letterData.Category,
                                                                                     letterData.ParentLetterDCId, letterBody, letterData.Attachments);

            var pfrRegNumber = letterData.PfrRegNumber;
            // An explicit registration number wins; otherwise the organization's first number is
            // used, or null if it has none.
            if (string.IsNullOrEmpty(pfrRegNumber))
            {
                pfrRegNumber = pfrLetterSubjects.Organization.RegNumbers.FirstOrDefault();
            }

            pfrLetter.PfrRegistrationNumber = pfrRegNumber;

            return pfrLetter;
        }

        [CanBeNull]
        private PfrLetterSubjects GetPfrLetterSubjects(ISessionContainer sessionContainer, PfrLetterData letterData)
        {
            var pfrAccountOrganization = letterData.AccountOrganization.FindSuitablePfrOrganization();
            if (pfrAccountOrganization == null)
                throw new ApplicationException("Не найдена ПФР организация соответствующая " + (letterData.AccountOrganization != null ? letterData.AccountOrganization.ToString() : null));

            if (string.IsNullOrEmpty(pfrAccountOrganization.UpfrCode))
                throw new ApplicationException(string.Format("Для организации {0} не задан код УПФР", pfrAccountOrganization));

            var upfrInspections = sessionContainer.Get<IPFRSubjectManager>().GetPfrInspections();

            PFRInspection inspection;
            // TryGetValue leaves inspection null when the code is not found, which the next check
            // turns into an exception.
            upfrInspections.TryGetValue(pfrAccountOrganization.UpfrCode, out inspection);

            if (inspection == null)
                throw new ApplicationException("Не найден УПФР с кодом " + pfrAccountOrganization.UpfrCode);

            // The recipient must be the same inspection that was resolved from the UPFR code;
            // their ids are compared.
            if (inspection.SubjectId != letterData.Recipient.ContactId)
                throw new ApplicationException("Идентификатор инспекции \"" + inspection.SubjectId + "\" не совпадает с идентификатором получателя \"" + letterData.Recipient.ContactId + "\"");

            return new PfrLetterSubjects(pfrAccountOrganization, inspection);
        }
    }
}
