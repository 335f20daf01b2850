/*
 * Maps a tax payer to a LandaNex tax payer by copying full name, INN and KPP. A null tax payer
 * throws ArgumentNullException.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
    #region using

    using System;

    using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

    using TaxPayer = TelnoVik.Formats.TaxPayer;

    #endregion

    public class TaxPayerConverter : ITaxPayerConverter
    {
        public LandaNexTaxPayer ToLandaNexTaxPayer(TaxPayer taxPayer)
        {
            if(taxPayer == null)
                throw new ArgumentNullException("taxPayer");

            // Only these three values are set on the new object.
            return new LandaNexTaxPayer
                {
                    FullName = taxPayer.FullName,
                    Inn = taxPayer.Inn,
                    Kpp = taxPayer.Kpp
                };
        }
    }
}
