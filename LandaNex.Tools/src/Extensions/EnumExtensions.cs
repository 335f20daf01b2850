/*
 * Enum helpers: case-insensitive parsing, reading an attribute from an enum member, and counting
 * set flag bits. Counting works by widening any enum to a 64-bit unsigned value and computing its
 * population count.
 */
using System;
using System.Globalization;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Extensions
{
    public static class EnumExtensions
    {
        public static T ParseEnum<T>(this string source) where T : struct
        {
            // ignoreCase is true, so "red" and "Red" parse alike; an unknown name throws.
            return (T)Enum.Parse(typeof(T), source, true);
        }

        public static T GetAttributeOfType<T>(this Enum enumVal) where T : Attribute
        {
            var type = enumVal.GetType();
            // Looks up the member whose name is the value's ToString text. Only attributes
            // declared directly on that member are searched, and null means there is none of type
            // T.
            var memInfo = type.GetMember(enumVal.ToString());
            var attributes = memInfo[0].GetCustomAttributes(typeof(T), false);
            return attributes.Length > 0
                       ? (T)attributes[0]
                       : null;
        }

        public static int CountFlagBits(this Enum value)
        {
            ulong number = ToUInt64(value);
            return GetHammingWeight(number);
        }

        internal static ulong ToUInt64(Enum value)
        {
            // Signed underlying types go through Int64 and unsigned ones through UInt64, so every
            // enum width fits into one ulong.
            switch(value.GetTypeCode())
            {
            case TypeCode.SByte:
            case TypeCode.Int16:
            case TypeCode.Int32:
            case TypeCode.Int64:
                return (ulong)Convert.ToInt64(value, CultureInfo.InvariantCulture);
            case TypeCode.Byte:
            case TypeCode.UInt16:
            case TypeCode.UInt32:
            case TypeCode.UInt64:
                return Convert.ToUInt64(value, CultureInfo.InvariantCulture);
            default:
                throw new InvalidOperationException("Неизвестный тип перечисления");
            }
        }

        private static int GetHammingWeight(ulong i)
        {
            // Each 2-bit pair becomes the count of its own set bits. Example with 11 (1011): 11 -
            // 5 = 6, which is 0110, so the pairs hold counts 1 and 2.
            i = i - ((i >> 1) & 0x5555555555555555UL);
            // Adjacent pair counts are summed into 4-bit fields: for 6, (6 & 3) + ((6 >> 2) & 3) =
            // 2 + 1 = 3.
            i = (i & 0x3333333333333333UL) + ((i >> 2) & 0x3333333333333333UL);
            // Nibble counts are summed per byte. Multiplying by 0x0101... then adds all the bytes
            // into the top byte, which the shift by 56 extracts, so 11 gives 3. The multiplication
            // must wrap, hence unchecked.
            return (int)(unchecked(((i + (i >> 4)) & 0xF0F0F0F0F0F0F0FUL) * 0x101010101010101UL) >> 56);
        }
    }
}
