using System;
using System.Xml.Linq;

using Kontur.Forms.PropertiesCollector.Mechanics.Union;

namespace Kontur.Forms.PropertiesCollector.Modules
{
    /// <summary>
    /// Collecting rules embedded in this assembly as Rules/&lt;name&gt;.xml; they never change, so
    /// OnUpdate is never raised.
    /// </summary>
    public class AssemblyResourceProvider : IPropertiesCollectorResourceProvider
    {
        private const string prefix = "Kontur.Forms.PropertiesCollector.Modules.Rules.";

        public event Action OnUpdate { add { } remove { } }

        public NamedDocument Get(string resourceName)
        {
            using (var stream = typeof(AssemblyResourceProvider).Assembly.GetManifestResourceStream(prefix + resourceName + ".xml"))
                return stream == null ? null : new NamedDocument(XDocument.Load(stream), resourceName);
        }
    }
}
