/*
 * Numbers the two plug-in kinds, Simple and Binding, starting at one.
 */
namespace Kontur.FormsClassification
{
    public enum ClassificationPluginType
    {
        Simple = 1,
        Binding = 2
    }
}
