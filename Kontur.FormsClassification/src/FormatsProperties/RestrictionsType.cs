/*
 * Restriction granularity, either month or quarter; month is the default zero value.
 */
namespace Kontur.FormsClassification.FormatsProperties
{
    public enum RestrictionsType
    {
        Month,
        Quarter
    }
}
