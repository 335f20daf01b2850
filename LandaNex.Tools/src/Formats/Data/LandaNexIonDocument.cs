/*
 * Flat result of the newer information-service document, holding sender and taxpayer objects, two
 * optional periods, service and file identifiers and a creation timestamp.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class LandaNexIonDocument : LandaNexDocument
    {
        public LandaNexTaxPayer SenderInside { get; set; }

        public LandaNexTaxPayer TaxPayer { get; set; }

        public string ResponseFormat { get; set; }

        public string IfnsCode { get; set; }

        public string InfType { get; set; }

        public string PrizVidDoc { get; set; }

        public LandaNexDatePeriod ReportingPeriod { get; set; }

        public string MriCode { get; set; }

        public LandaNexDatePeriod Period { get; set; }

        public string FileId { get; set; }

        public string ServiceDescription { get; set; }

        /// <summary>
        /// ServiceId and CreateDate are value types, so when unset they default to zero and
        /// DateTime.MinValue rather than null.
        /// </summary>
        public int ServiceId { get; set; }
        public string FileName { get; set; }

        public DateTime CreateDate { get; set; }
    }
}
