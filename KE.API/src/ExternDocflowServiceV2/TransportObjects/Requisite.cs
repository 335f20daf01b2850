/*
 * An immutable name and value pair; Requisites keeps lists of these by value type.
 */
namespace KE.API.ExternDocflowServiceV2.TransportObjects
{
    public class Requisite<T>
    {
        public Requisite(string name, T value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public T Value { get; }
    }
}
