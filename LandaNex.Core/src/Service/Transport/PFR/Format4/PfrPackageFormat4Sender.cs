/*
 * Base for PFR senders on the SOAP Format4 pipeline, which treat the sending subject as a PFR
 * organization. It adds a readable message for an inactive organization and a helper that reads
 * the organization's id.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Format4
{
    public abstract class PfrPackageFormat4Sender
        : PackageFormat4Sender_Soap
    {
        protected PfrPackageFormat4Sender([NotNull] IDCManager dcManager, IReceivedPackageManager receivedPackageManager, [NotNull] IWebTransportFactory webTransportFactory)
            : base(dcManager, receivedPackageManager, webTransportFactory)
        {
        }

        [CanBeNull]
        protected override string GetMessageOnError(SendPackageFormat4Response response, ISubject sender)
        {
            // A direct cast, so a sender that is not an IPFROrganization throws
            // InvalidCastException here, even when the error is not the inactive case.
            var pfrOrganization = (IPFROrganization)sender;
            if (response.ExceptionType == "OrganizationIsInactiveException")
            {
                return "Для организации " + pfrOrganization.GetFullTitle() + " сервис ПФР не подключен.";
            }
            // Any other exception type falls back to the base class message.
            return base.GetMessageOnError(response, sender);
        }

        protected Guid GetOrganizationId(ISubject sender)
        {
            return ((IPFROrganization)sender).GetOrganizationId();
        }
    }
}
