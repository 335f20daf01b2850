/*
 * Decides whether an РСВ-2 calculation has a zero balance. It sums the charged amounts and the
 * paid amounts for the calculation period over three contribution parts, then reports the result
 * as the text "true" or "false".
 */
using System.Collections.Generic;
using System.IO;

namespace TelnoVik.Formats.Pfr.PropertiesGetters
{
    /// <summary>
    /// РСВ-2 (heads of peasant farms): zero balance when nothing was charged or paid in the
    /// calculation period.
    /// </summary>
    internal class AdditionalPropertiesGetterRsv2 : PfrRsvAdditionalPropertiesGetterBase
    {
        /// <summary>
        /// The amount paths are three tags deep (section, charged or paid, part), which matches the
        /// reader's limit of 3.
        /// </summary>
        public AdditionalPropertiesGetterRsv2(Stream content)
            : base(content, 3)
        {
        }

        public override HashSet<PropEntry> GetAdditionalProperties()
        {
            return new HashSet<PropEntry>
                {
                    new PropEntry(PropertyName_IsZeroBalance, IsZeroBalance() ? "true" : "false")
                };
        }

        private bool IsZeroBalance()
        {
            // The test is on the sums, so missing blocks count as zero and parts that cancel out
            // also count as zero. For example, nothing charged and ОМС 1500.50 paid gives false.
            return GetTagTotalValue(chargedTag, opsInnerTags) == 0 && GetTagTotalValue(paidTag, opsInnerTags) == 0;
        }

        private const string chargedTag = "РасчетПоНачисленнымИуплаченнымСтраховымВзносам/НачисленоЗаРасчетныйПериод";
        private const string paidTag = "РасчетПоНачисленнымИуплаченнымСтраховымВзносам/УплаченоЗаРасчетныйПериод";
        private readonly string[] opsInnerTags = {"ОПСстраховаяЧасть", "ОПСнакопительнаяЧасть", "ОМС"};
    }
}
