/*
 * Maps a library IonDocument onto a new LandaNexIonDocument after the base class's shared filling.
 * Two taxpayer objects and two date periods are converted through injected converters, each only
 * when present, so nulls carry over. The remaining service, file and code fields are copied
 * directly.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.Formats.Ion;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
#pragma warning disable 660, 661
    /// <summary>
    /// Converter from library information-service documents to LandaNexIonDocument.
    /// </summary>
    public interface IIonDocumentConverter : IDocumentConverter<LandaNexIonDocument, IonDocument>
#pragma warning restore 660, 661
    {
    }

    [UsedImplicitly]
#pragma warning disable 660, 661
    public class IonDocumentConverter : DocumentConverterBase<LandaNexIonDocument, IonDocument>, IIonDocumentConverter
#pragma warning restore 660, 661
    {
        private readonly IDatePeriodConverter datePeriodConverter;
        private readonly ITaxPayerConverter taxPayerConverter;

        /// <summary>
        /// Both extra converters are mandatory; if either is null, ArgumentNullException is thrown
        /// before the object can be used.
        /// </summary>
        public IonDocumentConverter(
            [NotNull] IAdditionalPropertiesConverter additionalPropertiesConverter,
            [NotNull] IDatePeriodConverter datePeriodConverter,
            [NotNull] ITaxPayerConverter taxPayerConverter)
            : base(additionalPropertiesConverter)
        {
            this.datePeriodConverter = datePeriodConverter ?? throw new ArgumentNullException("datePeriodConverter");
            this.taxPayerConverter = taxPayerConverter ?? throw new ArgumentNullException("taxPayerConverter");
        }

        protected override LandaNexIonDocument CreateDocument()
        {
            return new LandaNexIonDocument();
        }

        protected override void FillSpecifiedFields(LandaNexIonDocument landaNexDocument, IonDocument document)
        {
            // Runs before the specific fields so the shared data is in place first.
            base.FillSpecifiedFields(landaNexDocument, document);

            // SenderInside and TaxPayer go through the same taxpayer converter; a null source
            // field is left null rather than passed on.
            landaNexDocument.SenderInside = document.SenderInside != null ? taxPayerConverter.ToLandaNexTaxPayer(document.SenderInside) : null;
            landaNexDocument.TaxPayer = document.TaxPayer != null ? taxPayerConverter.ToLandaNexTaxPayer(document.TaxPayer) : null;
            landaNexDocument.ResponseFormat = document.ResponseFormat;
            landaNexDocument.IfnsCode = document.IfnsCode;
            landaNexDocument.InfType = document.InfType;
            landaNexDocument.PrizVidDoc = document.PrizVidDoc;
            // ReportingPeriod and Period are converted independently, so one may be null while the
            // other is set.
            landaNexDocument.ReportingPeriod = document.ReportingPeriod != null ? datePeriodConverter.ToLandaNexDatePeriod(document.ReportingPeriod) : null;
            landaNexDocument.MriCode = document.MriCode;
            landaNexDocument.Period = document.Period != null ? datePeriodConverter.ToLandaNexDatePeriod(document.Period) : null;
            // FileId is a string on this target, unlike the Guid used by the older
            // information-service document.
            landaNexDocument.FileId = document.FileId;
            landaNexDocument.ServiceDescription = document.ServiceDescription;
            landaNexDocument.ServiceId = document.ServiceId;
            landaNexDocument.FileName = document.FileName;
            landaNexDocument.CreateDate = document.CreateDate;
        }
    }
}
