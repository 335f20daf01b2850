/*
 * Maps a library IonDocumentOld onto a new LandaNexIonDocumentOld after the base class's shared
 * filling. It mirrors the newer information-service converter, but it has a Sender field and no
 * FileName. Taxpayers and periods go through injected converters when present; everything else is
 * copied directly.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.Formats.Ion;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
#pragma warning disable 660, 661
    /// <summary>
    /// Converter from the older information-service format to LandaNexIonDocumentOld.
    /// </summary>
    public interface IIonDocumentOldConverter : IDocumentConverter<LandaNexIonDocumentOld, IonDocumentOld>
#pragma warning restore 660, 661
    {
    }

    [UsedImplicitly]
#pragma warning disable 660, 661
    public class IonDocumentOldConverter : DocumentConverterBase<LandaNexIonDocumentOld, IonDocumentOld>, IIonDocumentOldConverter
#pragma warning restore 660, 661
    {
        private readonly IDatePeriodConverter datePeriodConverter;
        private readonly ITaxPayerConverter taxPayerConverter;

        /// <summary>
        /// Same dependencies as the newer converter: a null date-period or taxpayer converter
        /// throws ArgumentNullException.
        /// </summary>
        public IonDocumentOldConverter(
            [NotNull] IAdditionalPropertiesConverter additionalPropertiesConverter,
            [NotNull] IDatePeriodConverter datePeriodConverter,
            [NotNull] ITaxPayerConverter taxPayerConverter)
            : base(additionalPropertiesConverter)
        {
            this.datePeriodConverter = datePeriodConverter ?? throw new ArgumentNullException("datePeriodConverter");
            this.taxPayerConverter = taxPayerConverter ?? throw new ArgumentNullException("taxPayerConverter");
        }

        protected override LandaNexIonDocumentOld CreateDocument()
        {
            return new LandaNexIonDocumentOld();
        }

        protected override void FillSpecifiedFields(LandaNexIonDocumentOld landaNexDocument, IonDocumentOld document)
        {
            base.FillSpecifiedFields(landaNexDocument, document);

            // Sender and TaxPayer are each converted only when non-null, so a missing party stays
            // null on the target.
            landaNexDocument.Sender = document.Sender != null ? taxPayerConverter.ToLandaNexTaxPayer(document.Sender) : null;
            landaNexDocument.TaxPayer = document.TaxPayer != null ? taxPayerConverter.ToLandaNexTaxPayer(document.TaxPayer) : null;
            landaNexDocument.ResponseFormat = document.ResponseFormat;
            landaNexDocument.IfnsCode = document.IfnsCode;
            landaNexDocument.InfType = document.InfType;
            landaNexDocument.PrizVidDoc = document.PrizVidDoc;
            // The null guards on both periods matter because DatePeriodConverter throws on a null
            // argument instead of returning null.
            landaNexDocument.ReportingPeriod = document.ReportingPeriod != null ? datePeriodConverter.ToLandaNexDatePeriod(document.ReportingPeriod) : null;
            landaNexDocument.MriCode = document.MriCode;
            landaNexDocument.Period = document.Period != null ? datePeriodConverter.ToLandaNexDatePeriod(document.Period) : null;
            // The target FileId is a Guid, so this line compiles only if the source value is
            // assignable to Guid; no parsing happens here.
            landaNexDocument.FileId = document.FileId;
            landaNexDocument.ServiceDescription = document.ServiceDescription;
            landaNexDocument.ServiceId = document.ServiceId;
            // CreateDate is copied as a DateTime value, and this target has no FileName to fill.
            landaNexDocument.CreateDate = document.CreateDate;
        }
    }
}
