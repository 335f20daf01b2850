/*
 * Classifies a path by the type of its last token, tokenizing it anew on each call.
 * IsElementByPath throws on an empty token list, while IsIndex returns false.
 */
using System.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar.Path
{
	internal static class PathTokenizerExtensions
	{
		public static bool IsElementByPath(this IPathTokenizer tokenizer, string path)
		{
			var lastToken = tokenizer.Tokenize(path).Last();
			return lastToken is ElementToken;
		}
		
		public static bool IsIndex(this IPathTokenizer tokenizer, string path)
		{
			var tokens = tokenizer.Tokenize(path);
			return tokens.Any() && tokens.Last() is IndexToken;
		}
	}
}
