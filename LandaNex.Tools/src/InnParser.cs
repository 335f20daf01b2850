using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    /// <summary>
    /// The INN of a certificate attribute: 10 digits for an organization, 12 for a person; an organization's INN
    /// written as 12 digits with two leading zeros gives its 10 digits. Anything else gives null.
    /// </summary>
    public class InnParser : IInnParser
    {
        public string Parse(string value)
        {
            var inn = value?.Trim();
            if(string.IsNullOrEmpty(inn) || !inn.All(char.IsDigit))
                return null;
            if(inn.Length == 12 && inn.StartsWith("00"))
                inn = inn.Substring(2);
            return inn.Length == 10 || inn.Length == 12 ? inn : null;
        }
    }
}
