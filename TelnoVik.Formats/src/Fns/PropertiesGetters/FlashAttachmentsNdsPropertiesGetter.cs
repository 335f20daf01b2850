/*
 * Variant of the F5 getter that gives every document a TaxPayer with all fields null, ignoring the
 * payer keys in the property set.
 */
namespace TelnoVik.Formats.Fns.PropertiesGetters
{
    using System.Collections.Specialized;

    public class FlashAttachmentsNdsPropertiesGetter : FlashF5PropertiesGetter
    {
        protected override TaxPayer GetTaxPayer(NameValueCollection nvc)
        {
            return new TaxPayer(null, null, null, null);
        }
    }
}
