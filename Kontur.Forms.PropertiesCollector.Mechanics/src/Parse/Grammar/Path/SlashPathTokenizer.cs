/*
 * Tokenizes a path into one token per step, using a fresh PathTokenizerVisitor for each call
 * because the visitor keeps its list in a field.
 */
using System.Collections.Generic;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar.Path
{
	internal class SlashPathTokenizer : IPathTokenizer
	{
		public List<Token> Tokenize(string path)
		{
			var parser = AntlrParserBuilder.Build(path);
			var pathContext = parser.path();
			return (List<Token>)new PathTokenizerVisitor().Visit(pathContext);
		}
	}
}
