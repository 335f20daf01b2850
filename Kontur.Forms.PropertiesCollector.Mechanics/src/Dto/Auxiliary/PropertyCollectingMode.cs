/*
 * Modes of property collection, by which IPropertiesScope can filter directly used variables.
 */
namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal enum PropertyCollectingMode
    {
        Gg,
        Cooldown,
        All
    }
}
