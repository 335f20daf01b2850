/*
 * Tokenizes a path with a fresh LongNamePathVisitor for each call, since that visitor accumulates
 * tokens in its own fields.
 */
using System.Collections.Generic;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar.Path
{
	internal class LongNamePathTokenizer : IPathTokenizer
	{
		public List<Token> Tokenize(string path)
		{
			var parser = AntlrParserBuilder.Build(path);
			var pathContext = parser.path();
			return (List<Token>)new LongNamePathVisitor().Visit(pathContext);
		}
	}
}
