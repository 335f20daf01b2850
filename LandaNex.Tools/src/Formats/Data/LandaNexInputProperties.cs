/*
 * Collects named input pairs in insertion order through chainable Add methods.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data
{
    public class LandaNexInputProperties
    {
        /// <summary>
        /// Appends even if the value is null or MriCode was already added, so duplicates are
        /// possible; returns this for chaining.
        /// </summary>
        public LandaNexInputProperties AddMriCode([CanBeNull]string mriCode)
        {
            inputProperties.Add(new KeyValuePair<string, string>("MriCode", mriCode));
            return this;
        }

        public LandaNexInputProperties AddUpfrCode([CanBeNull]string upfrCode)
        {
            inputProperties.Add(new KeyValuePair<string, string>("UpfrCode", upfrCode));
            return this;
        }

        [NotNull]
        public List<KeyValuePair<string, string>> GetProperties()
        {
            // Returns the internal list itself, so edits by the caller change this builder.
            return inputProperties;
        }

        private readonly List<KeyValuePair<string, string>> inputProperties = new List<KeyValuePair<string, string>>();
    }
}
