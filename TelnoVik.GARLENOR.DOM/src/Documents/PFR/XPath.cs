using System.Collections.Generic;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    /// <summary>
    /// Relative XPath built step by step from local names, so it matches elements in any
    /// namespace: New().AppendLocalName("ЭДПФР").AppendLocalName("СЗВ-М") gives
    /// "*[local-name()='ЭДПФР']/*[local-name()='СЗВ-М']".
    /// </summary>
    public class XPath
    {
        private readonly List<string> steps = new List<string>();

        /// <summary>
        /// An empty path to build a new one from.
        /// </summary>
        public XPath New()
        {
            return new XPath();
        }

        public XPath AppendLocalName(string localName)
        {
            steps.Add("*[local-name()='" + localName + "']");
            return this;
        }

        public override string ToString()
        {
            return string.Join("/", steps.ToArray());
        }
    }
}
