/*
 * XML-serializable summary of one bunch document, built from an IPFRBunchDocument and collected by
 * PFRReportInfo into its bunch description arrays; XmlSerializer uses the parameterless
 * constructor and then fills the public properties.
 */
using System;
using System.Xml.Serialization;

using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    [XmlRoot("BunchDescription")]
    public class BunchDescription
    {
        [UsedImplicitly]
        public BunchDescription()
        {
        }

        public BunchDescription([NotNull] IPFRBunchDocument document)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            DocumentId = document.Id;
            FormName = document.FormName;
            FileName = document.FileName;
            // A zero Gfv leaves the property null, and XmlSerializer writes no element for a null
            // string, so a zero Gfv never appears in the output.
            if (document.Gfv != 0)
                Gfv = document.Gfv.ToString();
            FormPeriodKey = null;
            // CorrectionType is filled from the document's FormType property, not from a property
            // named CorrectionType.
            CorrectionType = document.FormType;
        }

        [UsedImplicitly]
        [XmlElement("DocumentId")]
        public Guid DocumentId { get; set; }

        [UsedImplicitly]
        [XmlElement("FormName")]
        public string FormName { get; set; }

        [UsedImplicitly]
        [XmlElement("FileName")]
        public string FileName { get; set; }

        [UsedImplicitly]
        [XmlElement("Gfv")]
        public string Gfv { get; set; }

        [UsedImplicitly]
        [XmlElement("FormPeriodKey")]
        public string FormPeriodKey { get; set; }

        [UsedImplicitly]
        [XmlElement("CorrectionType")]
        public string CorrectionType { get; set; }
    }
}
