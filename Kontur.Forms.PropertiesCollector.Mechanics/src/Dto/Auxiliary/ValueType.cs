/*
 * Declared value kinds of mix variables and function parameters. Inside this namespace, and
 * wherever it is imported without System, the name resolves to this enum rather than
 * System.ValueType.
 */
namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal enum ValueType
    {
        String,
        Decimal,
        Date,
        Fraction,
        Bool,
        Variable,
        Var,
        PrivateSet,
        JsonObject,
        JsonList,
        JsonHashSet
    }
}
