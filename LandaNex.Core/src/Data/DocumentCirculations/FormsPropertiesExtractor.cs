/*
 * Reads single properties of a form, chosen by its gfv number, and converts the raw string values
 * into typed results. Every Find method fetches the form through the injected getter on each call.
 * It then either returns the string as it is or parses it with the int or bool helper. An absent
 * or unparsable value becomes null rather than an error.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Tools.Classification;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class FormsPropertiesExtractor : IFormsPropertiesExtractor
    {
        /// <summary>
        /// Rejects a null form getter up front, so every later lookup can call it without a check.
        /// </summary>
        public FormsPropertiesExtractor([NotNull] IKELiteFormGetter landaNexFormGetter)
        {
            if (landaNexFormGetter == null)
                throw new ArgumentNullException("landaNexFormGetter");

            this.landaNexFormGetter = landaNexFormGetter;
        }

        public int? FindAttachmentForProperty(int gfv)
        {
            return GetIntOrDefault(GetForm(gfv).Properties.AttachmentFor);
        }

        public bool? FindUseAsyncCheckProperty(int gfv)
        {
            return TryConvertBool(GetForm(gfv).Properties.UseAsyncCheck);
        }

        public bool? FindIgnoreMriCodeCheckProperty(int gfv)
        {
            return TryConvertBool(GetForm(gfv).Properties.IgnoreMriCodeCheck);
        }

        public bool? FindPossibilitySendingProperty(int gfv)
        {
            return TryConvertBool(GetForm(gfv).Properties.PossibilitySending);
        }

        public string FindEditorsProperty(int gfv)
        {
            return GetForm(gfv).Properties.Editors;
        }

        public string FindFufSizeLimitProperty(int gfv, string editorName)
        {
            // The editor name is checked before the form is fetched, so a null name fails without
            // a lookup.
            if (editorName == null)
                throw new ArgumentNullException("editorName");
            return GetForm(gfv).Properties.GetFufSizeLimitFor(editorName);
        }

        public string FindPossibilitySendingMessageProperty(int gfv)
        {
            return GetForm(gfv).Properties.PossibilitySendingMessage;
        }

        /// <summary>
        /// Returns null for a null or non-integer string; for example "12" gives 12 and "12a" gives
        /// null.
        /// </summary>
        private static int? GetIntOrDefault(string value)
        {
            int outValue;
            if (value != null && int.TryParse(value, out outValue))
                return outValue;
            return null;
        }

        /// <summary>
        /// Case-insensitive: "True" or "1" gives true, "FALSE" or "0" gives false, and anything
        /// else, such as "yes" or null, gives null.
        /// </summary>
        private static bool? TryConvertBool(string value)
        {
            if (value != null)
            {
                if (string.Equals(value, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(value, "1", StringComparison.OrdinalIgnoreCase))
                    return true;
                if (string.Equals(value, "false", StringComparison.OrdinalIgnoreCase) || string.Equals(value, "0", StringComparison.OrdinalIgnoreCase))
                    return false;
            }

            return null;
        }

        private LandaNexForm GetForm(int gfv)
        {
            return landaNexFormGetter.GetForm(gfv);
        }

        private readonly IKELiteFormGetter landaNexFormGetter;
    }
}
