/*
 * Resolves the binding for a gfv and attributes through the container's Bindings, doing the lookup
 * under a lock.
 */
using Kontur.FormsClassification.Core.Exceptions;
using Kontur.FormsClassification.FormatsProperties;

namespace Kontur.FormsClassification.Core.FormatsProperties
{
    internal class BindingResolver : IBindingResolver
    {
        public FormatBindingResult TryResolveBinding(int gfv, Attributes attributes, FormatPropertiesContainer container)
        {
            // Serializes callers that share one container's Bindings collection.
            lock (container.Bindings)
            {
                return container.Bindings.ResolveBinding(gfv, attributes);
            }
        }
    }
}
