/*
 * Binding whose condition is a mask condition built from the same element.
 */
using System.Xml;

namespace Kontur.FormsClassification.FormatsProperties
{
	public class MaskFormatBinding : FormatBinding
	{
		public MaskFormatBinding(XmlElement element) : base(element)
		{
			condition = new MaskFormatBindingCondition(element);
		}
	}
}
