/*
 * Turns integer codes, decimal strings or binary strings into values of enum T, and builds the
 * complement of a flag value. String input passes through TryParseEnumFromBitsString or
 * TryParseEnum(string), then TryParseToInt, then TryParseEnum(int). The integer step checks the
 * sign and, when asked, that at most one bit is set. Enum values are read and cast as int
 * throughout.
 */
namespace Kontur.FormsClassification.FormatsProperties
{
    using System;

    public static class EnumParser
    {
        /// <summary>
        /// The custom message may contain {0}, which is filled with the input string, the same as
        /// in the default message.
        /// </summary>
        public static T ParseEnumFromBitsString<T>(string code, string exceptionMessage = null, bool checkSingle = false)
        {
            T value;
            if (!TryParseEnumFromBitsString(code, out value, checkSingle))
            {
                string message = string.IsNullOrEmpty(exceptionMessage) ? "Not able to parse enum from string '{0}'" : exceptionMessage;
                throw new InvalidOperationException(string.Format(message, code));
            }
            return value;
        }

        public static bool TryParseEnumFromBitsString<T>(string code, out T value, bool checkSingle = false)
        {
            value = default(T);
            // A null or empty bit string counts as success and gives default(T), while
            // TryParseEnum(string) returns false for the same input.
            if (string.IsNullOrEmpty(code)) return true;
            return TryParseEnum(code, out value, 2, checkSingle);
        }

        public static bool TryParseEnum<T>(string code, out T value, int numBase = 10, bool checkSingle = false)
        {
            value = default(T);
            if (string.IsNullOrEmpty(code)) return false;

            int intCode;
            if (!TryParseToInt(code, numBase, out intCode)) return false;

            return TryParseEnum(intCode, out value, checkSingle);
        }

        public static bool TryParseEnum<T>(int code, out T value, bool checkSingle = false)
        {
            value = default(T);

            var values = Enum.GetValues(typeof(T));
            // Enum.GetValues returns values sorted by magnitude, so the last element is the
            // largest defined value.
            int maxValue = (int)values.GetValue(values.Length - 1);
            int allFlags = 0;
            foreach (var defined in values)
                allFlags |= (int)defined;

            // Negative codes always fail; with checkSingle, 0 or a single bit such as 4 passes,
            // while 6 fails.
            if (!CheckEnumValue(code, checkSingle)) return false;

            // A code above the largest defined value that is not a combination of defined values
            // still returns true but leaves the default value, e.g. 16 for an enum ending at 8.
            if (code <= maxValue || (code & ~allFlags) == 0) value = (T)(object)code;
            return true;
        }

        /// <summary>
        /// Gives the same result as InverseEnum.
        /// </summary>
        public static T InverseEnumNS<T>(T value)
        {
            return InverseEnum(value);
        }

        /// <summary>
        /// Sets each defined value that shares no bit with the input, e.g. defined 1, 2 and 4 with
        /// input 5 gives 2; a defined 3 with input 1 is left out because it overlaps.
        /// </summary>
        public static T InverseEnum<T>(T value)
        {
            int inverted = 0;
            int currentValue = Convert.ToInt32(value);

            //значения перечислимого типа не всегда идут друг за другом
            var values = Enum.GetValues(typeof(T));
            foreach (var active in values)
                if ((currentValue & (int)active) == 0)
                    inverted |= (int)active;

            return (T)(object)inverted;
        }

        /// <summary>
        /// Any exception from Convert.ToInt32, such as bad digits, overflow or an unsupported base,
        /// gives false and 0.
        /// </summary>
        public static bool TryParseToInt(string code, int numBase, out int result)
        {
            try
            {
                result = Convert.ToInt32(code, numBase);
                return true;
            }
            catch
            {
                result = 0;
                return false;
            }
        }

        private static bool CheckEnumValue(int code, bool checkSingle)
        {
            if (code < 0) return false;
            return !checkSingle || code == 0 || CheckSingleBit(code);
        }

        /// <summary>
        /// Counts set bits and is true only for exactly one, e.g. 8 is true and 5 is false; 0 is
        /// false, but CheckEnumValue accepts 0 before reaching here.
        /// </summary>
        private static bool CheckSingleBit(int code)
        {
            bool hasBit = false;
            while (code > 0)
            {
                if ((code & 1) != 0)
                {
                    if (hasBit) return false;
                    hasBit = true;
                }
                code >>= 1;
            }
            return hasBit;
        }

    }
}
