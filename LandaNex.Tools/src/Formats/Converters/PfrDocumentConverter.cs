/*
 * Converts a PFR document into its LandaNex counterpart through the shared base converter. File,
 * form, bunch, registration, correction and organisation fields are copied as they are, and only
 * the reporting period is converted.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
    #region using

    using System;

    using TelnoVik.Formats.Pfr;
    using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

    #endregion

    public class PfrDocumentConverter : DocumentConverterBase<LandaNexPfrDocument, PfrDocument>, IPfrDocumentConverter
    {
        public PfrDocumentConverter([NotNull] IAdditionalPropertiesConverter additionalPropertiesConverter,
                                    [NotNull] IDatePeriodConverter datePeriodConverter)
            : base(additionalPropertiesConverter)
        {
            // All three dependencies are required, and the base constructor has already checked
            // the additional properties converter before this check runs.
            if(datePeriodConverter == null)
                throw new ArgumentNullException("datePeriodConverter");
            this.datePeriodConverter = datePeriodConverter;
        }

        protected override LandaNexPfrDocument CreateDocument()
        {
            return new LandaNexPfrDocument();
        }

        protected override void FillSpecifiedFields(LandaNexPfrDocument landaNexDocument, PfrDocument document)
        {
            // The base runs first, so Gfv and the additional properties are set before the
            // PFR-specific fields.
            base.FillSpecifiedFields(landaNexDocument, document);
            landaNexDocument.FileName = document.FileName;
            landaNexDocument.FormName = document.FormName;
            landaNexDocument.BunchNumber = document.BunchNumber;
            // A missing reporting period stays null, and the date period converter is called only
            // with a non-null period.
            landaNexDocument.ReportingPeriod = document.ReportingPeriod != null ? datePeriodConverter.ToLandaNexDatePeriod(document.ReportingPeriod) : null;
            landaNexDocument.RegNumber = document.RegNumber;
            landaNexDocument.CorrectionType = document.CorrectionType;
            landaNexDocument.FormType = document.FormType;
            landaNexDocument.OrgName = document.OrgName;
            landaNexDocument.Inn = document.Inn;
            landaNexDocument.Kpp = document.Kpp;
        }

        /// <summary>
        /// Used only for the reporting period.
        /// </summary>
        private readonly IDatePeriodConverter datePeriodConverter;
    }
}
