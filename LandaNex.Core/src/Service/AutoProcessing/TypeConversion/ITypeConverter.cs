/*
 * Declares an internal two-way mapping between a value of type T and its description D.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.TypeConversion
{
    internal interface ITypeConverter<T, D>
    {
        D ConvertFromType([NotNull] T type);
        T ConvertToType([NotNull] D description);
    }
}
