/*
 * Converts organization-type flags between a 1–4 code, four booleans and a four-character bit
 * string. The values match ConvertBoolsToOrgTypes: rus 1, priv 2, frg 4, bank 8. The bit string
 * lists rus, priv, frg and bank from left to right, so its first character is the lowest bit. For
 * example, "0101" means priv and bank.
 */
using System;

namespace Kontur.FormsClassification.Tools
{
    /// <summary>
    /// Вспомогательные методы для работы с перечислениями <see cref="OrgTypes"/>.
    /// </summary>
    public static class OrgTypesUtils
    {
        /// <summary>
        /// Convert 1234 to OrgTypes
        /// </summary>
        /// <param name="organizationType">Тип организации (1234)</param>
        public static OrgTypes Covert1234ToOrgTypes(int organizationType)
        {
            var orgType = OrgTypes.None;
            // Codes outside 1–4 fall through and yield None.
            switch (organizationType)
            {
                case 1: orgType = OrgTypes.Russian; break;
                case 2: orgType = OrgTypes.Private; break;
                case 3: orgType = OrgTypes.Foreign; break;
                case 4: orgType = OrgTypes.Bank; break;
            }
            return orgType;
        }
        public static OrgTypes ConvertBoolsToOrgTypes(bool rus, bool priv, bool frg, bool bank)
        {
            // Each true argument adds its bit: rus and bank give 1 | 8 = 9.
            return (OrgTypes)((rus ? 1 : 0) | (priv ? 2 : 0) | (frg ? 4 : 0) | (bank ? 8 : 0));
        }
        public static void CovertOrgTypesToBools(OrgTypes orgTypes, out bool rus, out bool priv, out bool frg, out bool bank)
        {
            // Each flag is tested alone, so other bits in orgTypes do not affect the result.
            rus = (orgTypes & OrgTypes.Russian) == OrgTypes.Russian;
            priv = (orgTypes & OrgTypes.Private) == OrgTypes.Private;
            frg = (orgTypes & OrgTypes.Foreign) == OrgTypes.Foreign;
            bank = (orgTypes & OrgTypes.Bank) == OrgTypes.Bank;
        }

        public static string CovertOrgTypesToBitString(OrgTypes orgTypes)
        {
            CovertOrgTypesToBools(orgTypes, out var rus, out var priv, out var frg, out var bank);
            // Characters are written in rus, priv, frg, bank order, the order
            // ConvertBitStringToOrgTypes reads.
            return (rus ? "1" : "0") + (priv ? "1" : "0") + (frg ? "1" : "0") + (bank ? "1" : "0");
        }

        public static OrgTypes ConvertBitStringToOrgTypes(string orgTypesBitString)
        {
            // Null or empty means no types, unlike the "1111" default that
            // FormatExtensions.GetOrgTypes applies before calling here.
            if (string.IsNullOrEmpty(orgTypesBitString))
                return OrgTypes.None;
            // Reversing puts the first character last, making it the lowest bit for base-2
            // parsing: "1000" becomes "0001", which is 1.
            var revBitString = ReverseBitString(orgTypesBitString);
            // Convert.ToInt32 with base 2 throws on characters other than 0 and 1. Strings longer
            // than four characters set bits above the four named ones.
            var orgTypes = Convert.ToInt32(revBitString, 2);
            return (OrgTypes)orgTypes;
        }

        private static string ReverseBitString(string s)
        {
            var charArray = s.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }
    }
}
