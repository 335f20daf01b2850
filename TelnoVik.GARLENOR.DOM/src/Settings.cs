/*
 * A bag of named values whose keys compare case-insensitively under the current culture; a missing
 * key reads as null, and assigning a key replaces its value.
 */
using System;
using System.Collections;

namespace TelnoVik.GARLENOR.DOM
{
    // *NOT THREAD SAFE*
    [Serializable]
    public class Settings
    {
        private readonly Hashtable values = new Hashtable(StringComparer.CurrentCultureIgnoreCase);

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public void Remove(string key)
        {
            if (values.ContainsKey(key)) values.Remove(key);
        }
    }
}
