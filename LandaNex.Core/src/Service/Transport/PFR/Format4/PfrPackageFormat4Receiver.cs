/*
 * Receives format-4 packages for PFR document circulations through the shared base receiver, which
 * it gives the PFR signature type checker. It also sets the PFR registration number on a DC.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR.Format4
{
    public class PfrPackageFormat4Receiver : PackageFormat4Receiver
    {
        protected PfrPackageFormat4Receiver([NotNull] IDCManager dcManager,
                                            [NotNull] ICertificateManager certificateManager,
                                            [NotNull] ISignaturesManager signaturesManager,
                                            [NotNull] ICryptServiceOld cryptService,
                                            [NotNull] IDocumentExporter documentExporter)
                : base(dcManager,
                       certificateManager,
                       signaturesManager,
                       cryptService,
                       SignatureTypeChecker.CreatePfr(),
                       documentExporter)
        {
        }

        /// <summary>
        /// A non-empty regNumber is stored as given. A null or empty one falls back to the first
        /// registration number of the DC's PFR organization, or null when that organization has
        /// none. With no organization the call throws ApplicationException and leaves the number
        /// unchanged.
        /// </summary>
        public void AssignRegNumber(IPfrDC dc,
                                    string regNumber)
        {
            if (!String.IsNullOrEmpty(regNumber))
                dc.PfrRegistrationNumber = regNumber;
            else
            {
                var pfrOrganization = dc.PfrOrganization;
                if (pfrOrganization == null)
                    throw new ApplicationException("Не задана организация");
                dc.PfrRegistrationNumber = pfrOrganization.RegNumbers.FirstOrDefault();
            }
        }
    }
}
