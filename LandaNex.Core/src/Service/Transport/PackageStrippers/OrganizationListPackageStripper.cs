/*
 * Turns a received organizations-list package into an OrganizationListTransactionInfo. After the
 * base Strip creates the info object with the package's circulation id, Initialize deserializes
 * the first OrganizationsList document and copies its user id, UTC collection time and
 * organization descriptions into it.
 */
using System;
using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.OrganizationsList;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PackageStrippers
{
    internal class OrganizationListPackageStripper : PackageStripper
    {
        internal OrganizationListPackageStripper()
            : base(transactionTypes.OrganizationsList)
        {
        }

        protected override Type TransactionInfoType()
        {
            return typeof(OrganizationListTransactionInfo);
        }

        protected override void Initialize(TransactionInfo transactionInfo, Package package)
        {
            var organizationListTransactionInfo = (OrganizationListTransactionInfo)transactionInfo;
            // The package must contain an OrganizationsList document, since FindFirstDocument
            // yields null otherwise and its ContentBytes are read directly.
            var organizationList = LoggableDCSerializer.Deserialize<global::TelnoVik.GARLENOR.DocumentCirculationsDescription.OrganizationsList.OrganizationsList>(
                FindFirstDocument(package, documentTypes.OrganizationsList).ContentBytes);
            organizationListTransactionInfo.Initialize(organizationList.UserId, organizationList.CollectingUTCDateTime, organizationList.OrganizationDescriptions);
        }

        private static readonly OrganizationsListTransactionTypes transactionTypes = DCTypes.OrganizationsList.TransactionTypes;
        private static readonly OrganizationsListDocumentTypes documentTypes = DCTypes.OrganizationsList.DocumentTypes;
    }
}
