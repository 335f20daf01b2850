/*
 * Kinds of result an operation can produce, from primitives, nullable numbers and dates to custom
 * types and JSON shapes.
 */
namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal enum OperationResultType
    {
        Unknown,
        Bool,
        String,
        NullableDecimal,
        NullableInt,
        Int,
        NullableDate,
        PrivateSet,
        Custom,
        JsonObject,
        JsonList,
        JsonHashSet
    }
}
