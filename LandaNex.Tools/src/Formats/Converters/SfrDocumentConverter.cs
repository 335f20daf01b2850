/*
 * Converts an SFR document into its LandaNex counterpart. Beyond the base fields, most values are
 * looked up by key in the document's additional properties, and the accounting period is built
 * from two of those values. The short form name comes from the form for the document's Gfv, and
 * the sections are extracted from the same property list.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
    #region using

    using System;

    using TelnoVik.Formats.Sfr;
    using TelnoVik.GARLENOR.LandaNex.Tools.Classification;
    using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

    #endregion

    public class SfrDocumentConverter : DocumentConverterBase<LandaNexSfrDocument, SfrDocument>, ISfrDocumentConverter
    {
        public SfrDocumentConverter([NotNull] IAdditionalPropertiesConverter additionalPropertiesConverter,
                                    [NotNull] IKELiteFormGetter landaNexFormGetter,
                                    [NotNull] IKELiteSfrDocumentSectionExtractor landaNexSfrDocumentSectionExtractor,
                                    [NotNull] IDatePeriodConverter datePeriodConverter)
            : base(additionalPropertiesConverter)
        {
            if(landaNexFormGetter == null)
                throw new ArgumentNullException("landaNexFormGetter");
            this.landaNexFormGetter = landaNexFormGetter;
            if(landaNexSfrDocumentSectionExtractor == null)
                throw new ArgumentNullException("landaNexSfrDocumentSectionExtractor");
            this.landaNexSfrDocumentSectionExtractor = landaNexSfrDocumentSectionExtractor;
            if(datePeriodConverter == null)
                throw new ArgumentNullException("datePeriodConverter");
            this.datePeriodConverter = datePeriodConverter;
        }

        protected override LandaNexSfrDocument CreateDocument()
        {
            return new LandaNexSfrDocument();
        }

        protected override void FillSpecifiedFields(LandaNexSfrDocument landaNexDocument, SfrDocument document)
        {
            base.FillSpecifiedFields(landaNexDocument, document);
            // Each lookup is an exact key match that ignores case, so a top-level "Inn" is found
            // but a section entry such as "12/Inn" is not.
            landaNexDocument.CorrectFileName = GetStringValue(document, "CorrectFileName");
            landaNexDocument.Inn = GetStringValue(document, "Inn");
            landaNexDocument.Kpp = GetStringValue(document, "Kpp");
            landaNexDocument.RegNumber = GetStringValue(document, "RegNum");
            landaNexDocument.PayerName = GetStringValue(document, "PayerName");
            landaNexDocument.IdPol = GetStringValue(document, "IdPol");
            // Either boundary is null when its key is absent, and both are passed to the converter
            // as they are.
            landaNexDocument.AccountingPeriod = datePeriodConverter.ToLandaNexDatePeriod(GetStringValue(document, "AccountingPeriodBegin"), GetStringValue(document, "AccountingPeriodEnd"));
            landaNexDocument.CorrectionType = GetStringValue(document, "CorrectionType");
            landaNexDocument.ShortFormName = landaNexFormGetter.GetFormForGFV(document.Gfv).ShortName;
            // The whole list is passed on. The section extractor keeps only keys with a numeric
            // prefix, so the top-level keys read above never form sections.
            landaNexDocument.Sections = landaNexSfrDocumentSectionExtractor.ExtractFrom(document.AdditionalProperties);
        }

        private string GetStringValue(SfrDocument document, string key)
        {
            // Find returns the first matching entry, and the null-conditional access yields null
            // when no key matches.
            return document.AdditionalProperties.Find(x => string.Equals(x.Key, key, StringComparison.InvariantCultureIgnoreCase))?.Value;
        }

        private readonly IKELiteFormGetter landaNexFormGetter;
        private readonly IKELiteSfrDocumentSectionExtractor landaNexSfrDocumentSectionExtractor;
        private readonly IDatePeriodConverter datePeriodConverter;
    }
}
