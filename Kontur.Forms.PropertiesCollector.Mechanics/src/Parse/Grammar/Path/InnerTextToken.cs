/*
 * Path end token for inner text, keeping the raw text unchanged.
 */
namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar.Path
{
	internal class InnerTextToken : Token
	{
		public InnerTextToken(string value) : base(value)
		{
		}
	}
}
