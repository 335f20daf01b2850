/*
 * Flat document result whose form-wide fields sit beside a list of sections, each with its own
 * subsections and periods.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class LandaNexSfrDocument : LandaNexDocument
    {
        public string FormName { get; set; }

        public string ShortFormName { get; set; }

        public string CorrectFileName { get; set; }

        public string Inn { get; set; }

        public string Kpp { get; set; }

        public string RegNumber { get; set; }

        public string PayerName { get; set; }

        public string IdPol { get; set; }

        public LandaNexDatePeriod AccountingPeriod { get; set; }

        public string CorrectionType { get; set; }

        /// <summary>
        /// Settable and nullable; no empty list is created by default, so check for null before
        /// iterating.
        /// </summary>
        public List<LandaNexSfrDocumentSection> Sections { get; set; }
    }
}
