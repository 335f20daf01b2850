/*
 * Turns an ANTLR parse tree of a path into plain result objects: a PathResult holding an ordered
 * list of TokenResult entries. Each entry may carry a FilterResult, whose expression is a tree of
 * ExpressionResult and TerminalExpressionResult nodes, and a CollationResult. VisitPath walks
 * right through nested path nodes and appends tokens in order. Element visits return token lists,
 * while end-token and name visits return strings. Every Visit returns object and the caller casts
 * the result, so each method's return type must match the cast its caller uses.
 */
using System.Collections.Generic;
using System.Linq;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar
{
    internal class GrammarVisitor : PathGrammarBaseVisitor<object>
    {
        // Посещает корень дерева разбора - то есть весь путь
        public override object VisitPath(PathGrammarParser.PathContext context)
        {
            // The token visit always yields a list, with one entry for a plain element or two for
            // a multiple element, and this method then extends that list in place with the rest of
            // the path.
            var elementToken = (List<TokenResult>) this.Visit(context.token());
            PathGrammarParser.PathContext pathContext = context.path();
            PathGrammarParser.EndTokenContext endTokenContext = context.endToken();
            
            // посещение остальной части пути 
            if (pathContext != null)
            {
                // The nested path returns a PathResult whose tokens are appended after the current
                // ones, so the final list runs from the first segment to the last.
                elementToken.AddRange(((PathResult)this.Visit(pathContext)).Tokens);
            }
            else if (endTokenContext != null)
            {
                // A trailing end token has no filter or collation, so it becomes a bare token with
                // only its text. When neither a rest nor an end token is present, the path
                // consists of the first token alone.
                elementToken.Add(new TokenResult((string)this.Visit(endTokenContext), null, null));
            }

            return new PathResult(elementToken);
        }

        public override object VisitToken(PathGrammarParser.TokenContext context)
        {          
            // Токен может содержать несколько элементов, является терминалом в последнем случае
            // a, a()[], a()[collation][filter] - последний вариант, является терминалом

            // Имеет фильтры или коллекцию - размножаем до терминала
            var multipleElementContext = context.multipleElement();
            if (multipleElementContext != null)
            {
                // A multiple element returns two tokens: the element itself, followed by a star
                // token.
                return this.Visit(multipleElementContext);
            }

            // Терминал
            var elementContext = context.element();
            if (elementContext != null)
            {
                return this.Visit(elementContext);
            }

            // Neither alternative is present, so the token cannot be represented and parsing of
            // the path stops here.
            throw new System.Exception("Invalid token '" + context.GetText() + "'");
        }

        public override object VisitMultipleElement(PathGrammarParser.MultipleElementContext context)
        {
            var filterContext = context.filter();
            var collationContext = context.collation();
            var elementContext = context.element();

            // The first token carries the name together with any filter and collation, and the
            // whole node's text is used as the name when there is no element child. The second
            // token is the star's text, so a list segment expands into the name followed by a
            // star.
            var tokens = new List<TokenResult>
            {
                new TokenResult(
                    elementContext?.GetText() ?? context.GetText(),
                    filterContext == null ? null : (FilterResult)this.Visit(filterContext),
                    collationContext == null ? null : (CollationResult)this.Visit(collationContext)),
                new TokenResult(
                    context.star().GetText(),
                    null,
                    null)
            };
            return tokens;
        }

        // Терминал в грамматике из обычных букв - в нем точно нет сложной разметки (фильтров, коллекций)
        public override object VisitElement(PathGrammarParser.ElementContext context)
        {
            // This always returns a one-entry list, so VisitPath can treat plain and multiple
            // elements the same way.
            return new List<TokenResult>
            {
                new TokenResult(context.GetText(), null, null)
            };
        }

        public override object VisitEndToken(PathGrammarParser.EndTokenContext context)
        {
            // Этот кусок всегда забираем текстом на месте
            return context.GetText();
        }

        // Имя, которое может стоять в токенах пути
        public override object VisitElName(PathGrammarParser.ElNameContext context)
        {
            return context.SimpleChars().GetText();
        }

        public override object VisitFilter(PathGrammarParser.FilterContext context)
        {
            var orExpressionContext = context.orExpression();
            
            if (orExpressionContext == null)
            {
                // A filter with no expression still yields a non-null FilterResult, with both its
                // expression and its text set to null.
                return new FilterResult(null, null);
            }

            // The text is cut from the input stream between the filter's first and last tokens.
            // Characters the lexer skipped or sent to hidden channels therefore stay in the text,
            // which GetText on the context would leave out.
            var stream = context.Start.InputStream;
            var interval = new Interval(context.Start.StartIndex, context.Stop.StopIndex);
            string text = stream.GetText(interval);
            return new FilterResult((IExpressionResult)this.Visit(orExpressionContext), text);
        }

        public override object VisitOrExpression(PathGrammarParser.OrExpressionContext context)
        {
            // Урезаем выражения вида (a), так как не хочется работать со скобками - их уже отработало дерево
            if (context.children.Count == 1)
            {
                // A single child means there is no Or operator at this level, so the child's
                // result is returned directly instead of building a one-operand Or node.
                return this.Visit(context.children.Single());
            }

            // Terminal children are the operator tokens between operands, so they are dropped.
            // Every other child must visit to an IExpressionResult and becomes one operand of the
            // Or node.
            var childrenResults = context.children
                .Where(x => !(x is ITerminalNode))
                .Select(x => (IExpressionResult)Visit(x))
                .ToList();

            return new ExpressionResult(Dto.Operations.OperationType.Or, childrenResults);
        }

        public override object VisitCollation(PathGrammarParser.CollationContext context)
        {
            // Only end-token children are kept, which skips separators and brackets. Each one
            // visits to its plain text, giving the names in the order they were written.
            var collationOperandsNames = 
                    context.children
                    .Where(x => (x as PathGrammarParser.EndTokenContext) != null)
                    .Select(x => (string)this.Visit(x))
                    .ToList();

            return new CollationResult(collationOperandsNames);
        }
        
        public override object VisitAndExpression(PathGrammarParser.AndExpressionContext context)
        {
            // Урезаем выражения вида (a), так как не хочется работать со скобками - их уже отработало дерево
            if (context.children.Count == 1)
            {
                // This is the same pass-through as for Or: a lone child is returned unwrapped.
                return this.Visit(context.children.Single());
            }

            // Operator tokens are dropped, and every other child becomes an operand of the And
            // node.
            var childrenResults = context.children
                .Where(x => !(x is ITerminalNode))
                .Select(x => (IExpressionResult)Visit(x))
                .ToList();

            return new ExpressionResult(Dto.Operations.OperationType.And, childrenResults);
        }

        public override object VisitBracket(PathGrammarParser.BracketContext context)
        {
            // Сначала ищем compare, потом скобки с or
            return this.Visit(context.comparison() ?? (IParseTree)context.orExpression());
        }

        public override object VisitComparison(PathGrammarParser.ComparisonContext context)
        {                       
            // Операции сравнения не могут иметь дочерних компаров или сложных скобочных выражений
            var operands = context.children
                    .Where(x => x is PathGrammarParser.OperandContext)
                    .Cast<PathGrammarParser.OperandContext>()
                    .Select(x => new TerminalExpressionResult(x.GetText()))
                    .Cast<IExpressionResult>()
                    .ToList();

            // Operands are kept verbatim as text, with no type detection, and the operator's text
            // picks the operation. For example, a>=1 gives Ge with operands a and 1. Any operator
            // text not listed here throws NotSupportedException.
            switch (context.Operation().GetText())
            {
                        case "=":
                            return new ExpressionResult(Dto.Operations.OperationType.Eq, operands);
                        case "!=":
                            return new ExpressionResult(Dto.Operations.OperationType.NEq, operands);
                        case ">":
                            return new ExpressionResult(Dto.Operations.OperationType.Gt, operands);
                        case ">=":
                            return new ExpressionResult(Dto.Operations.OperationType.Ge, operands);
                        case "<":
                            return new ExpressionResult(Dto.Operations.OperationType.Lt, operands);
                        case "<=":
                            return new ExpressionResult(Dto.Operations.OperationType.Le, operands);
                            default:
                                throw new System.NotSupportedException();
            }
        }
    }
}
