/*
 * Tokenizes a parsed path so that runs of plain elements merge into one element token for each
 * multiple element. Plain elements are buffered in currentTokens. A multiple element joins the
 * buffer and itself with "/" into a multiple token, and whatever remains at the end of the chain
 * becomes one non-multiple token. Both lists live in the instance, so each instance serves one
 * path.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar.Path
{
	internal class LongNamePathVisitor: PathGrammarBaseVisitor<object>
	{
		public override object VisitPath(PathGrammarParser.PathContext context)
		{
			// Visiting the token dispatches to VisitMultipleElement or VisitElement, which fill
			// the lists themselves. Only the innermost path flushes the buffer, before its end
			// token.
			Visit(context.token());
			var pathContext = context.path();
			if (pathContext != null)
				Visit(pathContext);
			else if (currentTokens.Any())
				resultTokens.Add(Join(currentTokens, false));

			var endTokenContext = context.endToken();
			if (endTokenContext != null)
				resultTokens.Add((Token) VisitEndToken(endTokenContext));

			return resultTokens;
		}

		/// <summary>
		/// Example: plain a, plain b, multiple c, plain d gives "a/b/c" (multiple) then "d"
		/// (single).
		/// </summary>
		public override object VisitMultipleElement(PathGrammarParser.MultipleElementContext context)
		{
			var token = new ElementToken(context.element().GetText(), true);
			currentTokens.Add(token);

			var newToken = Join(currentTokens, true);
			currentTokens.Clear();
			resultTokens.Add(newToken);

			return newToken;
		}

		public override object VisitElement(PathGrammarParser.ElementContext context)
		{
			var elName = context.elName();
			if (elName != null)
			{
				var token = new ElementToken(context.GetText(), false);
				currentTokens.Add(token);
				return token;
			}
			var root = context.root();
			if (root != null)
			{
				var token = new ElementToken(root.GetText(), false);
				resultTokens.Add(token);
				return token;
			}
			throw new Exception();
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

		private static Token Join(IEnumerable<Token> tokens, bool isMultiple)
		{
			return new ElementToken(
				string.Join("/", tokens.Select(t => t.Value)),
				isMultiple
				);
		}

		private readonly List<Token> resultTokens = new List<Token>();
		private readonly List<Token> currentTokens = new List<Token>();
	}
}
