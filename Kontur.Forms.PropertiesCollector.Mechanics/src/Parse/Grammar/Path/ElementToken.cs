/*
 * Element path step holding Item2 of XmlHelper.SplitName's result and whether the step is flagged
 * multiple.
 */
using Kontur.Forms.Flash.Utils;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar.Path
{
		internal class ElementToken : Token
		{
			public readonly bool IsMultiple;
			public ElementToken(string value, bool isMultiple) : base(XmlHelper.SplitName(value).Item2)
			{
				IsMultiple = isMultiple;
			}
		}
}
