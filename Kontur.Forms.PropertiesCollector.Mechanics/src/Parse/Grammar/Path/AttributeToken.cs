/*
 * Attribute path step whose value keeps only Item2 of XmlHelper.SplitName's result.
 */
using Kontur.Forms.Flash.Utils;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar.Path
{
	internal class AttributeToken : Token
	{
		public AttributeToken(string value) : base(XmlHelper.SplitName(value).Item2)
		{
		}
	}
}
