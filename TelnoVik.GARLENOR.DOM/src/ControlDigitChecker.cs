/*
 * Checks the control digits of a 10- or 12-digit numeric identifier. Each control digit is a
 * weighted sum of the preceding digits, reduced mod 11 and then mod 10. Lengths other than 10 and
 * 12 pass unchecked, and a non-digit within the weighted positions makes int.Parse throw
 * FormatException.
 */
using System.Linq;

namespace TelnoVik.GARLENOR.DOM
{
    internal static class ControlDigitChecker
    {
        public static bool CheckInn(string value)
        {
            switch(value.Length)
            {
            case 10:
                return CheckInn10(value);
            case 12:
                return CheckInn12(value);
            default:
                return true;
            }
        }

        private static bool CheckInn10(string value)
        {
            const int coefficientForTenSign = 9;
            // Nine weights cover digits 0–8, and the result is compared with digit 9.
            var calculatedControlDigit = CalculateAbstractChecksum(value, 2, 4, 10, 3, 5, 9, 4, 6, 8);
            return calculatedControlDigit == ToInt(value[coefficientForTenSign]);
        }

        private static bool CheckInn12(string value)
        {
            const int coefficientForEleventhSign = 10;
            const int coefficientForTwelfthSign = 11;
            // The 11th digit is checked from ten weights over digits 0–9. The 12th is checked from
            // eleven weights over digits 0–10, so it also covers the 11th digit.
            var calculatedControlDigittForEleventh = CalculateAbstractChecksum(value, 7, 2, 4, 10, 3, 5, 9, 4, 6, 8);
            var calculatedControlDigittForTwelfth = CalculateAbstractChecksum(value, 3, 7, 2, 4, 10, 3, 5, 9, 4, 6, 8);
            return calculatedControlDigittForEleventh == ToInt(value[coefficientForEleventhSign])
                   && calculatedControlDigittForTwelfth == ToInt(value[coefficientForTwelfthSign]);
        }

        private static int CalculateAbstractChecksum(string value, params int[] coefficients)
        {
            var abstractCheckSum = Enumerable.Sum(Enumerable.Select(coefficients, (result, i) => ToInt(value[i]) * result));
            // A sum of 120 gives 120 % 11 = 10, and then 10 % 10 = 0, so a remainder of 10 maps to
            // control digit 0.
            return abstractCheckSum % 11 % 10;
        }

        private static int ToInt(char value)
        {
            return int.Parse(value.ToString());
        }
    }
}
