/*
 * Holds one address-check failure: its message, its severity, and the offending value, which stays
 * null when none is given.
 */
namespace TelnoVik.GARLENOR.DOM
{
    internal class AddressError
    {
        public AddressError(string description, ErrorLevel errorLevel, string value = null)
        {
            Description = description;
            ErrorLevel = errorLevel;
            Value = value;
        }

        public string Description { get; private set; }
        public ErrorLevel ErrorLevel { get; private set; }
        public string Value { get; private set; }
    }
}
