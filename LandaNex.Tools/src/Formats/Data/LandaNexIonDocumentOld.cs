/*
 * Flat result of the older information-service document: like the newer one, but with Sender
 * instead of SenderInside, a Guid FileId and no FileName.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class LandaNexIonDocumentOld : LandaNexDocument
    {
        public LandaNexTaxPayer Sender { get; set; }

        public LandaNexTaxPayer TaxPayer { get; set; }

        public string ResponseFormat { get; set; }

        public string IfnsCode { get; set; }

        public string InfType { get; set; }

        public string PrizVidDoc { get; set; }

        public LandaNexDatePeriod ReportingPeriod { get; set; }

        public string MriCode { get; set; }

        public LandaNexDatePeriod Period { get; set; }

        public Guid FileId { get; set; }

        public string ServiceDescription { get; set; }

        /// <summary>
        /// ServiceId and CreateDate default to zero and DateTime.MinValue when not assigned.
        /// </summary>
        public int ServiceId { get; set; }

        public DateTime CreateDate { get; set; }
    }
}
