/*
 * Contract for finding the binding that matches a gfv and attributes within a properties
 * container.
 */
using Kontur.FormsClassification.FormatsProperties;

namespace Kontur.FormsClassification.Core.FormatsProperties
{
    public interface IBindingResolver
    {
        FormatBindingResult TryResolveBinding(int gfv, Attributes attributes, FormatPropertiesContainer container);
    }
}
