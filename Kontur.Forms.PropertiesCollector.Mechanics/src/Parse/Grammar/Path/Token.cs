/*
 * Base for path tokens holding an immutable Value. ToString prints the value with the concrete
 * type, e.g. "a (ElementToken)".
 */
namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar.Path
{
	internal abstract class Token
	{
		public readonly string Value;

		protected Token(string value)
		{
			Value = value;
		}

		public override string ToString() => Value + " (" + GetType().Name + ")";
	}
}
