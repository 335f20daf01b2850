/*
 * Path end token for an index, keeping the raw text unchanged.
 */
namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar.Path
{
	internal class IndexToken : Token
	{
		public IndexToken(string value) : base(value)
		{
		}
	}
}
