using System.Collections.Generic;
using System.Linq;

namespace Kontur.Forms.PropertiesCollector.Common
{
    /// <summary>
    /// Hands the compiled rules the first given plugin of the asked type, or default when none is.
    /// </summary>
    public class PluginInstanceProvider : IPluginInstanceProvider
    {
        private readonly List<object> plugins;

        public PluginInstanceProvider(List<object> plugins)
        {
            this.plugins = plugins ?? new List<object>();
        }

        public T Get<T>()
        {
            return plugins.OfType<T>().FirstOrDefault();
        }
    }
}
