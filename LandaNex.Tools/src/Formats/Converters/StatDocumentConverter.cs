/*
 * Converts a statistics document into its LandaNex counterpart through the shared base converter.
 * Form names, period code, OKPO and file name are copied as they are, and only the reporting
 * period is converted.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
    #region using

    using System;

    using TelnoVik.Formats.Stat;
    using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

    #endregion

    public class StatDocumentConverter : DocumentConverterBase<LandaNexStatDocument, StatDocument>, IStatDocumentConverter
    {
        public StatDocumentConverter([NotNull] IAdditionalPropertiesConverter additionalPropertiesConverter,
                                     [NotNull] IDatePeriodConverter datePeriodConverter)
            : base(additionalPropertiesConverter)
        {
            // The base constructor checks the additional properties converter, and this one checks
            // only the date period converter.
            if(datePeriodConverter == null)
                throw new ArgumentNullException("datePeriodConverter");
            this.datePeriodConverter = datePeriodConverter;
        }

        protected override LandaNexStatDocument CreateDocument()
        {
            return new LandaNexStatDocument();
        }

        protected override void FillSpecifiedFields(LandaNexStatDocument landaNexDocument, StatDocument document)
        {
            // The base runs first, so Gfv and the additional properties are set before the
            // statistics-specific fields.
            base.FillSpecifiedFields(landaNexDocument, document);
            landaNexDocument.FormName = document.FormName;
            landaNexDocument.ShortFormName = document.ShortFormName;
            landaNexDocument.PeriodCode = document.PeriodCode;
            // A missing reporting period stays null instead of being passed to the converter.
            landaNexDocument.ReportingPeriod = document.ReportingPeriod != null ? datePeriodConverter.ToLandaNexDatePeriod(document.ReportingPeriod) : null;
            landaNexDocument.Okpo = document.Okpo;
            landaNexDocument.FileName = document.FileName;
        }

        private readonly IDatePeriodConverter datePeriodConverter;
    }
}
