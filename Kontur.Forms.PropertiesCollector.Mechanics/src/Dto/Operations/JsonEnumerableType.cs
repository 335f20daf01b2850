/*
 * Collection kinds of a JSON enumerable: list or hash set.
 */
namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal enum JsonEnumerableType
    {
        JsonList,
        JsonHashSet
    }
}
