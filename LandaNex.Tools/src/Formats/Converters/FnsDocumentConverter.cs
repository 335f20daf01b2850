/*
 * Maps a library FnsDocument onto a new LandaNexFnsDocument. CreateDocument supplies the empty
 * target, and FillSpecifiedFields runs the shared base filling first and then copies the
 * tax-document fields. The nested reporting period and taxpayer objects are converted through
 * injected converters, while strings, codes and the flag are assigned directly.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.Formats.Fns;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
#pragma warning disable 660, 661
    /// <summary>
    /// Converter from library tax documents to LandaNexFnsDocument.
    /// </summary>
    public interface IFnsDocumentConverter : IDocumentConverter<LandaNexFnsDocument, FnsDocument>
#pragma warning restore 660, 661
    {
    }

    [UsedImplicitly]
    public class FnsDocumentConverter : DocumentConverterBase<LandaNexFnsDocument, FnsDocument>, IFnsDocumentConverter
    {
        private readonly IDatePeriodConverter datePeriodConverter;
        private readonly ITaxPayerConverter taxPayerConverter;

        /// <summary>
        /// The additional-properties converter goes to the base class; the other two are required
        /// here, and a null one throws ArgumentNullException at construction.
        /// </summary>
        public FnsDocumentConverter(
            [NotNull] IAdditionalPropertiesConverter additionalPropertiesConverter,
            [NotNull] IDatePeriodConverter datePeriodConverter,
            [NotNull] ITaxPayerConverter taxPayerConverter)
            : base(additionalPropertiesConverter)
        {
            this.datePeriodConverter = datePeriodConverter ?? throw new ArgumentNullException("datePeriodConverter");
            this.taxPayerConverter = taxPayerConverter ?? throw new ArgumentNullException("taxPayerConverter");
        }

        protected override LandaNexFnsDocument CreateDocument()
        {
            return new LandaNexFnsDocument();
        }

        protected override void FillSpecifiedFields(LandaNexFnsDocument landaNexDocument, FnsDocument document)
        {
            // Called first so the shared fields are filled before the FNS-specific ones are set.
            base.FillSpecifiedFields(landaNexDocument, document);

            landaNexDocument.FormName = document.FormName;
            landaNexDocument.ShortFormName = document.ShortFormName;
            // A missing period stays null instead of reaching DatePeriodConverter, which throws on
            // a null argument.
            landaNexDocument.ReportingPeriod = document.ReportingPeriod != null ? datePeriodConverter.ToLandaNexDatePeriod(document.ReportingPeriod) : null;
            landaNexDocument.Knd = document.Knd;
            landaNexDocument.PrizVidDoc = document.PrizVidDoc;
            landaNexDocument.IfnsCode = document.IfnsCode;
            // The same null guard applies to the taxpayer: only a present one is converted.
            landaNexDocument.TaxPayer = document.TaxPayer != null ? taxPayerConverter.ToLandaNexTaxPayer(document.TaxPayer) : null;
            landaNexDocument.InfType = document.InfType;
            landaNexDocument.MriCode = document.MriCode;
            landaNexDocument.MriCodeProvidedByForm = document.MriCodeProvidedByForm;
        }
    }
}
