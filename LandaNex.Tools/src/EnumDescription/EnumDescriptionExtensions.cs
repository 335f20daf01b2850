using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription
{
    public static class EnumDescriptionExtensions
    {
        /// <summary>
        /// The value's EnumDescriptionAttribute text, as EnumDescriptor gives it.
        /// </summary>
        public static string GetEnumDescription(this Enum enumObj)
        {
            return EnumDescriptor.GetEnumDescription(enumObj);
        }
    }
}
