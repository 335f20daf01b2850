/*
 * Turns any value into JSON text with Json.NET's default settings.
 */
using Newtonsoft.Json;

namespace Kontur.Forms.PropertiesCollector.Common.Interoperability
{
    public static class JsonHelper
    {
        public static string SerializeObject(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
