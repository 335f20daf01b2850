/*
 * Strips backslash escapes from a type's full name, keeping each escaped character.
 */
using System;
using System.Text;

namespace Kontur.Forms.Flash.Utils.Extensions
{
    public static class TypeExtensions
    {
        public static string GetUnescapedFullName(this Type type)
        {
            return GetUnescapedFullName(type.FullName);
        }

        /// <summary>
        /// Each backslash is dropped and the next character copied as is, so "A\+B" becomes "A+B"
        /// and "a\\b" becomes "a\b". A backslash at the very end has nothing to escape and stays.
        /// </summary>
        public static string GetUnescapedFullName(string typeFullName)
        {
            var result = new StringBuilder();
            for (var i = 0; i < typeFullName.Length; i++)
                if (typeFullName[i] == '\\' && i + 1 < typeFullName.Length)
                {
                    result.Append(typeFullName[i + 1]);
                    i++;
                }
                else
                {
                    result.Append(typeFullName[i]);
                }
            return result.ToString();
        }
    }
}
