/*
 * Immutable code and value pair that RequisiteParser yields for each code:value line.
 */
namespace TelnoVik.Formats.Fns.RequisiteReaders
{
    internal class Requisite
    {
        public Requisite(string code, string value)
        {
            Code = code;
            Value = value;
        }

        public string Code { get; private set; }

        public string Value { get; private set; }
    }
}
