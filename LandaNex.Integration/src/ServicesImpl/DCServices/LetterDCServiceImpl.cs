/*
 * Creates letter document circulations from string identifiers. It resolves the organization and
 * the receiving contact, reads the attachment files, and assembles PFR or FNS letter data. It then
 * asks the letter utility to create the circulation and returns a descriptor for it. CanCreate is
 * the gate that CreateDC checks first: it allows creation only when the receiver is a PFR contact
 * whose ContactId equals the UpfrCode of the organization's suitable PFR organization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Letter;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Letter;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices;
using Path = System.IO.Path;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl.DCServices
{
    [ComVisible(false)]
    public class LetterDCServiceImpl : ILetterDCServiceImpl
    {
        private readonly ISubjectsUtility subjectsUtility;
        private readonly ILetterUtility letterUtility;
        private readonly ILetterContactCore letterContactCore;

        public LetterDCServiceImpl(ISubjectsUtility subjectsUtility, ILetterUtility letterUtility, ILetterContactCore letterContactCore)
        {
            this.subjectsUtility = subjectsUtility;
            this.letterUtility = letterUtility;
            this.letterContactCore = letterContactCore;
        }

        public ILetterDCDescriptor CreateDC(string orgId, string receiverId, string parentId, string topic, string body, IEnumerable<string> attachmentsFilenames)
        {
            // CanCreate is evaluated first, so its lookups and Guid parsing run before any
            // attachment file is read.
            if (CanCreate(orgId, receiverId) == false)
                throw new ApplicationException("Нельзя создать письмо для заданных организации и контрагента");

            var contact = letterContactCore.GetByContactId(receiverId);
            // A null or empty parentId means a new letter rather than a reply. Any other value
            // must parse as a Guid, or the constructor throws FormatException.
            var parentGuid = string.IsNullOrEmpty(parentId) ? (Guid?)null : new Guid(parentId);
            var org = subjectsUtility.GetOrganizationById(new Guid(orgId));
            var pfrOrg = org.FindSuitablePfrOrganization();
            // Each file's content is loaded at this point and given a fresh Guid, and only the
            // file name without its directory is kept. ToArray forces every read now, so a read
            // error surfaces before any letter data is built.
            var attachmentsFileNames = attachmentsFilenames.Select(fileName => new FileDocumentProxy(Guid.NewGuid(), new TelnoVik.GARLENOR.Core.File(fileName).Content.Data, Path.GetFileName(fileName))).ToArray();
            ILetterData letterData;
            if (LetterContactTypeDetector.DetectType(contact.ContactId) == LetterContactType.Pfr)
            {
                if (pfrOrg == null)
                    throw new ApplicationException("Не найдена Организация ПФР для " + org);
                // PFR letter data needs a registration number, and the first entry of
                // pfrOrg.RegNumbers is the one used.
                letterData = new PfrLetterData(contact,
                                               parentGuid,
                                               topic,
                                               null,
                                               body,
                                               attachmentsFileNames,
                                               org,
                                               pfrOrg.RegNumbers[0]);
            }
            else
            {
                letterData = new FnsLetterData(null, contact, parentGuid, topic, body, attachmentsFileNames, org);
            }
            var dc = letterUtility.CreateLetterDC(letterData);
            // The organization descriptor receives the PFR organization as well; on the non-PFR
            // branch that value may be null.
            var orgDescriptor = OrganizationDescriptor.Create(org, pfrOrg);
            return LetterDCDescriptor.Create(dc, orgDescriptor, contact);
        }

        public bool CanCreate(string orgId, string receiverId)
        {
            var org = subjectsUtility.GetOrganizationById(new Guid(orgId));
            var contact = letterContactCore.GetByContactId(receiverId);
            if (LetterContactTypeDetector.DetectType(contact.ContactId) != LetterContactType.Pfr)
                return false;
            var pfrOrg = org.FindSuitablePfrOrganization();
            // If the suitable PFR organization's UpfrCode equals the receiver's ContactId, the
            // result is true. If there is no suitable PFR organization, or its code differs, the
            // result is false.
            return pfrOrg != null && pfrOrg.UpfrCode == contact.ContactId;
        }

    }
}
