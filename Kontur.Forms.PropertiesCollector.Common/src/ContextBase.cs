using System.Collections.Generic;

namespace Kontur.Forms.PropertiesCollector.Common
{
    /// <summary>
    /// Base of the compiled contexts: holds the globals and gathers the raised properties.
    /// </summary>
    public abstract class ContextBase
    {
        protected GlobalContainer globalContainer;

        /// <summary>
        /// Set once the properties are computed, so that they are raised only once.
        /// </summary>
        public bool IsPropertiesCalculated;

        protected ContextBase(GlobalContainer globalContainer)
        {
            this.globalContainer = globalContainer;
        }

        public List<IProperty> Properties { get; } = new List<IProperty>();

        public void RaiseProperty(IProperty property)
        {
            Properties.Add(property);
        }
    }
}
