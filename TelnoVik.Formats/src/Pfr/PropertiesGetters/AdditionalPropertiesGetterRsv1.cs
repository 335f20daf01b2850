/*
 * Builds the extra properties for a report read from a stream: a zero-balance flag in every case,
 * plus joined bunch file name lists and a correction type only when the document holds them.
 * GetAdditionalProperties reads values through the inherited requisiteReader. IsZeroBalance relies
 * on the inherited GetTagTotalValue, which it calls with a row path and a set of inner tags, and
 * treats the balance as zero only when every listed path totals zero.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TelnoVik.Formats.Pfr.PropertiesGetters
{
    internal class AdditionalPropertiesGetterRsv1 : PfrRsvAdditionalPropertiesGetterBase
    {
        public AdditionalPropertiesGetterRsv1(Stream content)
            : base(content, 4)
        {
        }

        public override HashSet<PropEntry> GetAdditionalProperties()
        {
            var properties = new HashSet<PropEntry>
                {
                    new PropEntry(PropertyName_IsZeroBalance, (IsZeroBalance() == true) ? "true" : "false")
                };

            // Collects every ИмяФайла value under the ПереченьПачекИсходныхСведенийПУ path. The
            // property is added only if at least one name exists, joined with "|", so names a.xml
            // and b.xml give "a.xml|b.xml".
            var nachalaBunchesNames = requisiteReader.ReadAll("Раздел_2_5/ПереченьПачекИсходныхСведенийПУ/СведенияОпачкеИсходных/ИмяФайла").ToArray();
            if(nachalaBunchesNames.Length > 0)
                properties.Add(new PropEntry("StartBunchesNames", string.Join("|", nachalaBunchesNames)));

            // Same pattern for the ПереченьПачекКорректирующихСведенийПУ path; no names means no
            // CorrectionBunchesNames entry.
            var popravkaBunchesNames = requisiteReader.ReadAll("Раздел_2_5/ПереченьПачекКорректирующихСведенийПУ/СведенияОпачкеКорректирующих/ИмяФайла").ToArray();
            if(popravkaBunchesNames.Length > 0)
                properties.Add(new PropEntry("CorrectionBunchesNames", string.Join("|", popravkaBunchesNames)));

            var correctionType = requisiteReader.Read("ТипКорректировки");
            // A null or empty value adds nothing, so documents without ТипКорректировки carry no
            // Rsv1CorrectionType entry.
            if(!string.IsNullOrEmpty(correctionType)) properties.Add(new PropEntry("Rsv1CorrectionType", correctionType));

            return properties;
        }

        /// <summary>
        /// Inner tags passed with row114Tag, row144Tag and their 2012 and 2013 variants.
        /// </summary>
        private readonly string[] opsInnerTags = new[] {"ОПСстраховаяЧасть", "ОПСнакопительнаяЧасть", "ОПСстраховаяЧастьПоДопТар1", "ОПСстраховаяЧастьПоДопТар2"};
        private const string row114Tag = "РасчетПоНачисленнымИуплаченнымСтраховымВзносам/НачисленоСначалаРасчетногоПериода/ПоследниеТриМесяцаИтого";
        private const string row144Tag = "РасчетПоНачисленнымИуплаченнымСтраховымВзносам/УплаченоСначалаРасчетногоПериода/ПоследниеТриМесяцаИтого";
        private const string row114Tag2012 = "Раздел1РасчетПоНачисленнымУплаченным/НачисленоСначалаРасчетногоПериода2012/ПоследниеТриМесяцаИтого2012";
        private const string row144Tag2012 = "Раздел1РасчетПоНачисленнымУплаченным/УплаченоСначалаРасчетногоПериода2012/ПоследниеТриМесяцаИтого2012";
        private const string row114Tag2013 = "Раздел1РасчетПоНачисленнымУплаченным/НачисленоСначалаРасчетногоПериода2013/ПоследниеТриМесяцаИтого2013";
        private const string row144Tag2013 = "Раздел1РасчетПоНачисленнымУплаченным/УплаченоСначалаРасчетногоПериода2013/ПоследниеТриМесяцаИтого2013";
        /// <summary>
        /// From this constant on, only row114 paths are listed, and IsZeroBalance pairs each of
        /// them with opsInnerTags2014.
        /// </summary>
        private const string row114Tag2014 = "Раздел1РасчетПоНачисленнымУплаченным2014/НачисленоСначалаРасчетногоПериода2014/ПоследниеТриМесяцаИтого2014";
        private const string row114Tag2015 = "Раздел1РасчетПоНачисленнымУплаченным/НачисленоСначалаРасчетногоПериода/ПоследниеТриМесяцаИтого";
        private const string row114Tag2015V1 = "Раздел1РасчетПоНачисленнымУплаченным2014/НачисленоСначалаРасчетногоПериода/ПоследниеТриМесяцаИтого";
        private const string row114Tag2015V2 = "Раздел1РасчетПоНачисленнымУплаченным2015/НачисленоСначалаРасчетногоПериода/ПоследниеТриМесяцаИтого";

        /// <summary>
        /// Shares its first two tags with opsInnerTags and adds four more, for the 2014 and 2015
        /// row paths.
        /// </summary>
        private readonly string[] opsInnerTags2014 = new[] { "ОПСстраховаяЧасть", "ОПСнакопительнаяЧасть", "СтраховыеВзносыОПС", "ВзносыПоДопТарифу", "ВзносыПоДопТарифу1", "ВзносыПоДопТарифу2_18" };

        private bool IsZeroBalance()
        {
            // The && chain stops at the first path whose total is nonzero and returns false. True
            // requires all ten totals to equal zero.
            return GetTagTotalValue(row114Tag, opsInnerTags) == 0
                   && GetTagTotalValue(row144Tag, opsInnerTags) == 0
                   && GetTagTotalValue(row114Tag2012, opsInnerTags) == 0
                   && GetTagTotalValue(row144Tag2012, opsInnerTags) == 0
                   && GetTagTotalValue(row114Tag2013, opsInnerTags) == 0
                   && GetTagTotalValue(row144Tag2013, opsInnerTags) == 0
                   && GetTagTotalValue(row114Tag2014, opsInnerTags2014) == 0
                   && GetTagTotalValue(row114Tag2015, opsInnerTags2014) == 0
                   && GetTagTotalValue(row114Tag2015V1, opsInnerTags2014) == 0
                   && GetTagTotalValue(row114Tag2015V2, opsInnerTags2014) == 0;
        }
    }
}
