/*
 * Flat tax-document result with settable fields; the nested period and taxpayer objects may be
 * null.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class LandaNexFnsDocument : LandaNexDocument
    {
        /// <summary>
        /// The short name wins unless it is null or empty. For example, ShortFormName "" with
        /// FormName "Full" returns "Full", and if both are missing the result is FormName's null.
        /// </summary>
        public string GetFormName()
        {
            return string.IsNullOrEmpty(ShortFormName) ? FormName : ShortFormName;
        }

        public string FormName { get; set; }

        public string ShortFormName { get; set; }

        public LandaNexDatePeriod ReportingPeriod { get; set; }

        public string Knd { get; set; }

        public string PrizVidDoc { get; set; }

        public string IfnsCode { get; set; }

        public LandaNexTaxPayer TaxPayer { get; set; }

        public string InfType { get; set; }

        public string MriCode { get; set; }

        public bool MriCodeProvidedByForm { get; set; }
    }
}
