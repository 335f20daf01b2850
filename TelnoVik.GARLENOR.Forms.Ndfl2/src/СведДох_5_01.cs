/*
 * Checks one income block of the report for a single rate: Check compares the total income with
 * the sum of the monthly incomes, and CheckCodes looks up each income code in the dictionary for
 * the rate that the constructor reads. Both checks return errors tagged with a path taken from the
 * XSD schema. The lookup goes through the virtual HasIncomeCode, so later formats can supply their
 * own dictionaries.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using TelnoVik.GARLENOR.DOM;
using TelnoVik.GARLENOR.DOM.Helpers;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
    /// <summary>
    /// Блок 2 - Сведения о доходах физического лица по одной ставке (Ставка), with the incomes by
    /// month (ДохВыч/СвСумДох) and the totals (СумИтНалПер).
    /// </summary>
    public class СведДох_5_01 : ValidatableXmlNode
    {
        public СведДох_5_01(XmlSchema schema, XmlNode node) : base(schema, node)
        {
            Ставка = node.SelectSingleNode("@Ставка").Return(n => n.Value, string.Empty);
        }

        public string Ставка { get; private set; }

        /// <summary>
        /// The total income (СумИтНалПер/@СумДохОбщ) must equal the sum of the monthly incomes.
        /// </summary>
        public List<Error> Check()
        {
            var errors = new List<Error>();
            var total = Node.SelectSingleNode("СумИтНалПер/@СумДохОбщ");
            // Without a total there is nothing to compare, so the check passes with an empty list.
            if (total == null)
                return errors;
            decimal sum = 0;
            // Amounts are read with the invariant culture, so the decimal point is '.'; an amount
            // that does not parse counts as 0.
            foreach (XmlNode income in Node.SelectNodes("ДохВыч/СвСумДох/@СумДоход"))
                sum += ParseDecimal(income.Value);
            // Decimal comparison ignores trailing zeros. Example: months 100.5 and 199.5 sum to
            // 300.0, which equals a total of 300.00.
            if (ParseDecimal(total.Value) != sum)
                errors.Add(ErrorLog.NewError(Path, "Нарушено контрольное соотношение: \"Общая сумма дохода\" (" + total.Value + ") должна быть равна сумме доходов по месяцам (" + sum.ToString(CultureInfo.InvariantCulture) + ")"));
            return errors;
        }

        /// <summary>
        /// Every income code must be listed for the rate.
        /// </summary>
        public List<Error> CheckCodes()
        {
            var errors = new List<Error>();
            // A code that appears in several months is reported once for each appearance.
            foreach (XmlNode code in Node.SelectNodes("ДохВыч/СвСумДох/@КодДоход"))
                if (!HasIncomeCode(Ставка, code.Value))
                    errors.Add(ErrorLog.NewError(Path, "Код дохода \"" + code.Value + "\" отсутствует в справочнике кодов доходов для ставки " + Ставка + "%"));
            return errors;
        }

        protected virtual bool HasIncomeCode(string stavka, string code)
        {
            return new DohodDictionary_5_01().HasCodeByCode(stavka, code);
        }

        private string Path
        {
            get { return CollectUserFrendlyPathByXsdSchema(ReqursiveElementSearchInXsdSchemaByName("СведДох"), "СведДох"); }
        }

        private static decimal ParseDecimal(string value)
        {
            decimal result;
            decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out result);
            return result;
        }
    }
}
