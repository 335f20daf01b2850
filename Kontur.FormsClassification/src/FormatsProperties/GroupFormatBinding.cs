/*
 * Binding whose condition is a group condition built from the same element.
 */
using System.Xml;

namespace Kontur.FormsClassification.FormatsProperties
{
	public class GroupFormatBinding : FormatBinding
	{
		public GroupFormatBinding(XmlElement element) : base(element)
		{
			condition = new GroupFormatBindingCondition(element);
		}
	}
}
