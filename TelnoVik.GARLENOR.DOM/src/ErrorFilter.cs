/*
 * Reports a lexical error for a head token matching Token.Error and skips to the next token; any
 * other token goes on to the next filter.
 */
namespace TelnoVik.GARLENOR.DOM
{
    public class ErrorFilter : Filter
    {
        public override Result Process(TokensTable tokensTable, Branch currentBranch, TokenBuffer tokenBuffer, Settings settings, Calculator calculator)
        {
            var token = tokenBuffer.GetHeadToken();
            if (Token.Error.Match(token))
            {
                currentBranch.AddError("Лексическая ошибка", token, ErrorLevel.Error);
                return Result.NextToken;
            }
            return Result.NextFilter;
        }
    }
}
