using System.Collections.Generic;

namespace Kontur.Forms.PropertiesCollector.Common.Interoperability
{
    /// <summary>
    /// A JSON object built by the rules; its text is its JSON.
    /// </summary>
    public class JsonObject : Dictionary<string, object>
    {
        public void Add<T>(string key, T value)
        {
            this[key] = value;
        }

        public override string ToString() => JsonHelper.SerializeObject(this);
    }
}
