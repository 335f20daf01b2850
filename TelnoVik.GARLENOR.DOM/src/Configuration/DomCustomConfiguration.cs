/*
 * Keeps named settings as string-producing delegates in one static dictionary, which callers read
 * by key and which Initialize can replace as a whole.
 */
using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.DOM.Configuration
{
    public static class DomCustomConfiguration
    {
        /// <summary>
        /// Each value is a delegate, so it is evaluated again on every read.
        /// </summary>
        private static Dictionary<string, Func<string>> settings = new Dictionary<string, Func<string>> {
            { "Database.System.ConnectionString", () => "Data Source=db-host.example;Persist Security Info=True;Integrated Security=True;Initial Catalog=extern.system" },
            { "Database.Regusers.ConnectionString", () => "Data Source=db-host.example;Persist Security Info=True;Integrated Security=True;Initial Catalog=extern.regusers" },
            { "Testing.Forms.DisableUniqueNumberCheckForSpirtForms", () => "FALSE" },
            { "DocumentCirculation.TheFirstReportNumber", () => "420001" }
        };

        static DomCustomConfiguration()
        {
        }

        public static string GetValue(string name)
        {
            // An unknown name throws KeyNotFoundException.
            return settings[name]();
        }

        public static string GetValueIfExists(string name)
        {
            Func<string> result;
            // An unknown name yields an empty string instead of an exception.
            return settings.TryGetValue(name, out result)
                       ? result()
                       : string.Empty;
        }

        public static void Initialize(object newSettings)
        {
            // Any other argument type, null included, is ignored. A matching dictionary replaces
            // the current one entirely; keys are not merged.
            var typedSettings = newSettings as Dictionary<string, Func<string>>;
            if(typedSettings != null)
                settings = typedSettings;
        }
    }
}
