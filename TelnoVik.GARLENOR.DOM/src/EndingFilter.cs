/*
 * Handles ending tokens. An unexpected ending is reported and skipped, one bound at the schema
 * root closes everything and stops, and any other closes the branch up to the bound's parent.
 */
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
    public class EndingFilter : Filter
    {
        public override Result Process(TokensTable tokensTable, Branch currentBranch, TokenBuffer tokenBuffer, Settings settings, Calculator calculator)
        {
            var token = tokenBuffer.GetHeadToken();
            if (Token.Ending.Match(token))
            {                
                var excludedBoundNode = currentBranch.FindEndingBound(token);
                if (excludedBoundNode == null)
                {
                    currentBranch.AddError("Синтаксическая ошибка: конец раздела '" + token.Value + "' не ожидался", token, ErrorLevel.Error);
                    return Result.NextToken;
                }
                if (excludedBoundNode.Parent == null)
                {
                    currentBranch.Pop(excludedBoundNode, tokensTable, token);
                    return Result.Stop;
                }
                // Passing the bound's parent keeps that parent open while the bound node itself is
                // popped.
                currentBranch.Pop(excludedBoundNode.Parent, tokensTable, token);                
                return Result.NextToken;
            }
            return Result.NextFilter;
        }
    }
}
