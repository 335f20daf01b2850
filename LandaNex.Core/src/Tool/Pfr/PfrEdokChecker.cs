/*
 * Decides whether a document circulation is an edok-type PFR submission. That requires exactly one
 * PFR bunch document, a bunch type listed in PfrBunchTypeSendMethods.EdokBunchTypes, and no
 * signature of the PFR representative type on any document.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Pfr
{
    public class PfrEdokChecker : IPfrEdokChecker
    {
        public bool IsEdok([NotNull] IDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            var pfrBunches = dc.GetDocuments<IPFRBunchDocument>();
            // Zero or several bunches give false. Because && short-circuits, the signature scan
            // runs only when the first two conditions hold.
            return pfrBunches.Length == 1 &&
                   PfrBunchTypeSendMethods.EdokBunchTypes.Contains(pfrBunches[0].PfrBunchType) &&
                   !ContainsBPISignature(dc);
        }

        private bool ContainsBPISignature(IDC dc)
        {
            return dc.GetDocuments().Any(d => d.Signatures.Any(s => s.SignatureType == LandaNexSignatureType.PfrSignatureType.PFRRepresentative));
        }
    }
}
