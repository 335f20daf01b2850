/*
 * Decodes dash-separated period codes laid out as modifiers-period-number. The first two fields
 * are read in base 2 and the number in base 10. TryParsePeriodsString reports failure by returning
 * false, and the other two members wrap it and throw InvalidOperationException with the code text.
 */
namespace Kontur.FormsClassification.FormatsProperties
{
    using System;

    public static class PeriodParser
    {
	    public static void ParsePeriodsString(string code, out PeriodsEnum period, out PeriodModifiersEnum periodModifiers, out int periodNumber)
        {
            if (!TryParsePeriodsString(code, out period, out periodModifiers, out periodNumber)) throw new InvalidOperationException("Not able to parse period from string '" + code + "'");
        }

        public static int GetPeriodNumberFromCode(string code)
        {
            int periodNumber;
            PeriodsEnum period;
            PeriodModifiersEnum periodModifiers;
            if (!TryParsePeriodsString(code, out period, out periodModifiers, out periodNumber)) throw new InvalidOperationException("Not able to parse period from string '" + code + "'");
            return periodNumber;
        }

        public static bool TryParsePeriodsString(string code, out PeriodsEnum period, out PeriodModifiersEnum periodModifiers, out int periodNumber)
        {
            // Outputs are reset first, so a false return from an early check gives null period
            // values. A failure partway through leaves the fields parsed before it set.
            period = PeriodsEnum.NullPeriod;
            periodModifiers = PeriodModifiersEnum.NullPeriodModifier;
            periodNumber = 0;
            if (String.IsNullOrEmpty(code)) return false;
            var sts = code.Split('-');
            // At least three fields are required; extra fields are ignored, and an empty field
            // counts as "0".
            if (sts.Length < 3) return false;
            if (!EnumParser.TryParseEnum(String.IsNullOrEmpty(sts[0]) ? "0" : sts[0], out periodModifiers, 2)) return false;
            if (!EnumParser.TryParseEnum(String.IsNullOrEmpty(sts[1]) ? "0" : sts[1], out period, 2, true)) return false;
            // The number is read only for non-yearly periods, so yearly codes keep periodNumber 0
            // whatever the third field holds.
            if ((period & PeriodsEnum.Year) == 0) if (!EnumParser.TryParseToInt(String.IsNullOrEmpty(sts[2]) ? "0" : sts[2], 10, out periodNumber)) return false;
            return true;
        }
    }
}
