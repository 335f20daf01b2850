/*
 * Single-method contract whose Equalize takes an instance of T.
 */
namespace Kontur.FormsClassification.FormatsProperties
{
    public interface IEqualizeable<T>
    {
        void Equalize(T instance);
    }
}
