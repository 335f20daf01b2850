/*
 * Turns a parsed path into a flat token list with one ElementToken per step, with multiple
 * elements flagged. Any end token (attribute, inner text or index) is appended after the nested
 * steps. Tokens accumulate in one instance field, so an instance handles one path.
 */
using System;
using System.Collections.Generic;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar.Path
{
	internal class PathTokenizerVisitor : PathGrammarBaseVisitor<object>
	{
		public override object VisitPath(PathGrammarParser.PathContext context)
		{
			// The recursion order puts this step first, then all deeper steps, then this level's
			// end token.
			tokens.Add((Token) VisitToken(context.token()));
			var pathContext = context.path();
			if (pathContext != null)
				Visit(pathContext);

			var endTokenContext = context.endToken();
			if (endTokenContext != null)
				tokens.Add((Token) VisitEndToken(endTokenContext));

			return tokens;
		}

		public override object VisitToken(PathGrammarParser.TokenContext context)
		{
			var multipleElementContext = context.multipleElement();
			if (multipleElementContext != null)
				return new ElementToken(multipleElementContext.element().GetText(), true);

			var elementContext = context.element();
			if (elementContext != null)
				return new ElementToken(elementContext.GetText(), false);

			throw new Exception("Invalid token '" + context.GetText() + "'");
		}

		public override object VisitEndToken(PathGrammarParser.EndTokenContext context)
		{
			var attributeContext = context.attribute();
			if (attributeContext != null)
				return new AttributeToken(attributeContext.attrName().GetText());

			var innerTextContext = context.innerText();
			if (innerTextContext != null)
				return new InnerTextToken(context.GetText());

			var indexContext = context.index();
			if (indexContext != null)
				return new IndexToken(context.GetText());

			throw new Exception("Invalid end token '" + context.GetText() + "'");
		}

		/// <summary>
		/// Shared by every recursive VisitPath call and returned as the result.
		/// </summary>
		private readonly List<Token> tokens = new List<Token>();
	}
}
