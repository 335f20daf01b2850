/*
 * Maps a library FssDocument onto a new LandaNexFssDocument. The base class's shared filling runs
 * first, then the form names, correction number and organization identifiers are copied as they
 * are. Only the reporting period is transformed, through the injected date-period converter, and
 * only when it is present.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.Formats.Fss;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
#pragma warning disable 660, 661
    /// <summary>
    /// Converter from library social fund documents to LandaNexFssDocument.
    /// </summary>
    public interface IFssDocumentConverter : IDocumentConverter<LandaNexFssDocument, FssDocument>
#pragma warning restore 660, 661
    {
    }

    [UsedImplicitly]
#pragma warning disable 660, 661
    public class FssDocumentConverter : DocumentConverterBase<LandaNexFssDocument, FssDocument>, IFssDocumentConverter
#pragma warning restore 660, 661
    {
        private readonly IDatePeriodConverter datePeriodConverter;

        /// <summary>
        /// Needs only the date-period converter beyond the base class's; passing null throws
        /// ArgumentNullException.
        /// </summary>
        public FssDocumentConverter([NotNull] IAdditionalPropertiesConverter additionalPropertiesConverter,
            [NotNull] IDatePeriodConverter datePeriodConverter)
            : base(additionalPropertiesConverter)
        {
            this.datePeriodConverter = datePeriodConverter ?? throw new ArgumentNullException("datePeriodConverter");
        }

        protected override LandaNexFssDocument CreateDocument()
        {
            return new LandaNexFssDocument();
        }

        protected override void FillSpecifiedFields(LandaNexFssDocument landaNexDocument, FssDocument document)
        {
            base.FillSpecifiedFields(landaNexDocument, document);

            landaNexDocument.FormName = document.FormName;
            landaNexDocument.ShortFormName = document.ShortFormName;
            // The null guard keeps a missing period null, since DatePeriodConverter throws when
            // given null.
            landaNexDocument.ReportingPeriod = document.ReportingPeriod != null ? datePeriodConverter.ToLandaNexDatePeriod(document.ReportingPeriod) : null;
            // The remaining identifiers are strings copied without validation or trimming, so a
            // null source value stays null.
            landaNexDocument.NumCorr = document.NumCorr;
            landaNexDocument.Inn = document.Inn;
            landaNexDocument.Ogrn = document.Ogrn;
            landaNexDocument.RegNum = document.RegNum;
            landaNexDocument.DopNum = document.DopNum;
            landaNexDocument.KpsNum = document.KpsNum;
        }
    }
}
