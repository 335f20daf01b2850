/*
 * Sends PFR letters and letter acknowledgements. Both paths check the organization's registration,
 * build a package with the generator, send it with the account, and then save the DC through
 * NHibernate. A letter is refused when the DC cannot be sent, and its status becomes Outgoing only
 * when the returned signature is positive. An acknowledgement copies the receive time from the
 * DC's acknowledgement document.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PfrLetters;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PfrLetters
{
    public class PfrLetterLogic : PFRLogic, IPfrLetterLogic
    {
        public PfrLetterLogic(INHibernateService hibernateService, IPfrLetterPackageGenerator generator, IPfrLetterSender sender)
        {
            this.hibernateService = hibernateService;
            this.sender = sender;
            this.generator = generator;
        }

        public void SendLetter(IPfrLetterDC dc, IAccount account)
        {
            var organization = dc.PfrOrganization;
            CheckIfNeedRegistration(organization);

            // The exception is thrown before any package is generated or sent, and the DC is not
            // saved.
            if(!dc.CanSend)
            {
                var msg = $"Документооборот \"{dc}\" нельзя отправить.";
                throw new ApplicationException(msg);
            }

            var package = generator.CreateLetterPackage(dc);
            var signature = sender.Send(account, organization, package, dc, true);
            // The DC is saved even when the signature is not positive; in that case LetterStatus
            // keeps its previous value.
            if (signature.Positive)
                dc.LetterStatus = PfrLetterDCStatus.Outgoing;
            hibernateService.Save(dc);
        }

        public void SendLetterAcknowledgement(IPfrLetterDC dc, IAccount account)
        {
            var organization = dc.PfrOrganization;
            CheckIfNeedRegistration(organization);

            var package = generator.CreateLetterAcknowledgementPackage(dc);
            sender.Send(account, organization, package, dc, false);
            var letterAcknowledgement = dc.GetDocument<PfrLetterAcknowledgementDocument>();
            // The receive time is read after sending, from the acknowledgement document the DC
            // holds at that point.
            dc.ReceiveTime = letterAcknowledgement.ReceiveDateTime;
            hibernateService.Save(dc);
        }

        private readonly INHibernateService hibernateService;
        private readonly IPfrLetterSender sender;
        private readonly IPfrLetterPackageGenerator generator;
    }
}
