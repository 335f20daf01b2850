/*
 * Validates 10- and 12-digit INN strings by check digits. A 10-digit value has one check digit and
 * a 12-digit value has two. Each check digit must equal a weighted sum of the preceding digits
 * taken mod 11 and then mod 10.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public static class InnChecker
    {
        public static bool IsValidInn([NotNull] InnKpp innKpp)
        {
            // A non-empty Kpp selects the 10-digit rule; otherwise the 12-digit rule applies.
            return !String.IsNullOrEmpty(innKpp.Kpp) ? IsValidOrgInn(innKpp.Inn) : IsValidEntInn(innKpp.Inn);
        }

        public static bool IsValidOrgInn(string inn)
        {
            // inn must not be null, since its Length is read first.
            if (inn.Length != ulLength)
                return false;
            long innNum;
            if (!Int64.TryParse(inn, out innNum))
                return false;
            var controlDigit = innNum % 10;
            innNum /= 10;
            var sum = 0;
            // Digits are taken from the right while the factors are walked backward, so factor i
            // weighs the i-th digit from the left. For 1234567894 the sum is 279, and 279 mod 11
            // is 4, matching the last digit.
            for (var i = ulFactors.Length - 1; i >= 0; i--)
            {
                sum += ulFactors[i] * (int)(innNum % 10);
                innNum /= 10;
            }
            return controlDigit == (sum % 11) % 10;
        }

        public static bool IsValidEntInn(string inn)
        {
            if (String.IsNullOrEmpty(inn) || inn.Length != ipLength)
                return false;
            long innNum;
            if (!Int64.TryParse(inn, out innNum))
                return false;
            var controlDigit = innNum % 10;
            var buf = innNum / 10;
            var sum1 = 0;
            for(var i = ipFactors1.Length - 1; i >= 0; i--)
            {
                sum1 += ipFactors1[i] * (int)(buf % 10);
                buf /= 10;
            }
            // The last digit is checked against the first eleven digits. Below, the eleventh digit
            // is checked against the first ten.
            if (controlDigit != (sum1 % 11) % 10)
                return false;
            buf = innNum / 10;
            controlDigit = buf % 10;
            buf /= 10;
            var sum2 = 0;
            for(var i = ipFactors2.Length - 1; i >= 0; i--)
            {
                sum2 += ipFactors2[i] * (int)(buf % 10);
                buf /= 10;
            }
            return controlDigit == (sum2 % 11) % 10;
        }
        
        private const int ulLength = 10;
        private const int ipLength = 12;
        private static readonly int[] ulFactors = {2, 4, 10, 3, 5, 9, 4, 6, 8};
        private static readonly int[] ipFactors1 = {3, 7, 2, 4, 10, 3, 5, 9, 4, 6, 8};
        private static readonly int[] ipFactors2 = {7, 2, 4, 10, 3, 5, 9, 4, 6, 8};
    }
}
