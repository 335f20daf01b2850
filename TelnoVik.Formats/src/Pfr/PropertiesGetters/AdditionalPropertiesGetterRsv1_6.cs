/*
 * Produces only the zero-balance flag for a report, judged from one base amount read through the
 * inherited requisiteReader and parsed by the inherited GetParsedDecimalTagValue.
 */
using System.Collections.Generic;
using System.IO;

namespace TelnoVik.Formats.Pfr.PropertiesGetters
{
    internal class AdditionalPropertiesGetterRsv1_6 : PfrRsvAdditionalPropertiesGetterBase
    {
        public AdditionalPropertiesGetterRsv1_6(Stream content)
            : base(content, 2)
        {
        }

        public override HashSet<PropEntry> GetAdditionalProperties()
        {
            return new HashSet<PropEntry>
                {
                    new PropEntry(PropertyName_IsZeroBalance, (IsZeroBalance() ? "true" : "false"))
                };
        }

        private bool IsZeroBalance()
        {
            var stringValue = requisiteReader.Read("СВЕДЕНИЯ_ПО_ПАЧКЕ_ДОКУМЕНТОВ_РАЗДЕЛА_6/БазаДляНачисленияСтраховыхВзносовНеПревышающаяПредельную");
            // A missing or empty value counts as a zero balance without parsing, so a document
            // lacking this tag gets "true".
            return string.IsNullOrEmpty(stringValue) || GetParsedDecimalTagValue(stringValue) == 0;
        }
    }
}
