/*
 * Holds XML-serialized operator choices: the current operator, the list of known operators and a
 * flag for showing DCs only from the current operator. Clone copies the list, so changes to a
 * clone's Operators do not affect the original.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    [XmlRoot("OperatorsSettings")]
    public class OperatorsSettings : IOperatorsSettings, ICloneable
    {
        [XmlElement("CurrentOperator")]
        public string CurrentOperator { get; set; }
        [XmlArray("Operators"), XmlArrayItem("Operator")]
        public List<string> Operators { get; set; }
        [XmlElement("ShowDCsOnlyFromCurrentOperator")]
        [DefaultValue(false)]
        public bool ShowDCsOnlyFromCurrentOperator { get; set; }

		public OperatorsSettings()
		{
		    // The property is still unset here, so this creates an empty list and Operators is
		    // non-null right after construction.
		    Operators = Operators ?? new List<string>();
		}

        public object Clone()
        {
            var clone = (OperatorsSettings)this.MemberwiseClone();
            // MemberwiseClone would leave both objects sharing one list; giving the clone its own
            // copy keeps them apart.
            clone.Operators = new List<string>(clone.Operators);
            return clone;
        }
    }
}
