/*
 * Maps a document type to the signature role expected on it. FSS report, date confirmation and
 * receipt map to the organization, provider and inspection roles. Both the SFR report document and
 * the PFR EDOK report map to the chief role. Any other type throws ArgumentException naming
 * parameter Type, with the type and id in the message.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools
{
    public class LandaNexSignatureTypeDetector : IKELiteSignatureTypeDetector
    {
        public LandaNexSignatureType Detect(LandaNexDocument document)
        {
            if (document == null) throw new ArgumentNullException("document");

            if (document.Type == DocumentType.Fss.Report) return LandaNexSignatureType.NonPfrSignatureType.Organization;
            if (document.Type == DocumentType.Fss.DateConfirmation) return LandaNexSignatureType.NonPfrSignatureType.Provider;
            if (document.Type == DocumentType.Fss.Receipt) return LandaNexSignatureType.NonPfrSignatureType.Inspection;
            if (document.Type == DocumentType.SfrReport.ReportDocument) return LandaNexSignatureType.PfrSignatureType.Chief;
            if (document.Type == DocumentType.PfrReport.EDOK.Report) return LandaNexSignatureType.PfrSignatureType.Chief;

            throw new ArgumentException(
                string.Format(
                    "Невозможно определить тип подписи для документа '{0}' с идентификатором '{1}'",
                    document.Type,
                    document.Id),
                "Type");
        }
    }
}
