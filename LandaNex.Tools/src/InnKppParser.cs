using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    /// <summary>
    /// Reads INN and KPP from a certificate's unstructured name, "INN=7701234567/KPP=770101001" (pairs separated by
    /// "/" or ",", names in any case). Null when there is no INN.
    /// </summary>
    public class InnKppParser : IInnKppParser
    {
        public InnKpp ParseFromUN(string value)
        {
            if(string.IsNullOrWhiteSpace(value))
                return null;
            string inn = null, kpp = null;
            foreach(var pair in value.Split(new[] {'/', ','}, StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split(new[] {'='}, 2);
                if(parts.Length != 2)
                    continue;
                var name = parts[0].Trim();
                if(string.Equals(name, "INN", StringComparison.OrdinalIgnoreCase))
                    inn = innParser.Parse(parts[1]);
                else if(string.Equals(name, "KPP", StringComparison.OrdinalIgnoreCase))
                    kpp = parts[1].Trim();
            }
            return inn == null ? null : new InnKpp(inn, kpp);
        }

        private readonly InnParser innParser = new InnParser();
    }
}
