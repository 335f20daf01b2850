/*
 * Turns a match string into a PathContainer in two passes: GrammarVisitor maps the parse tree of
 * the path rule to a PathResult, and the injected visitor converts that result.
 */
using Antlr4.Runtime.Misc;

using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
	internal class AntlrProcessor : IAntlrProcessor
	{
		private readonly IVisitor visitor;

		public AntlrProcessor(IVisitor visitor)
		{
			this.visitor = visitor;
		}

		public PathContainer Process(string match)
		{
			var parser = AntlrParserBuilder.Build(match);
			var res = (PathResult)new GrammarVisitor().Visit(parser.path());
			var p = visitor.Visit(res);

			return p;
		}
	}
}
