/*
 * Lets the tokens table resolve ambiguity until the head token maps to a tree node, then always
 * hands control to the next filter.
 */
namespace TelnoVik.GARLENOR.DOM
{
    public class AmbiguityFilter : Filter
    {
        public override Result Process(TokensTable tokensTable, Branch currentBranch, TokenBuffer tokenBuffer, Settings settings, Calculator calculator)
        {
            Token headToken = tokenBuffer.GetHeadToken();

            if (tokensTable.FindTreeNode(headToken) == null)
                tokensTable.ResolveAmbiguity(tokenBuffer, settings, calculator);

            // Each pass adds one buffered token; the loop stops once a node exists or
            // InsertNextToken returns false.
            while (tokensTable.FindTreeNode(headToken) == null && tokenBuffer.InsertNextToken())
                tokensTable.ResolveAmbiguity(tokenBuffer, settings, calculator);

            return Result.NextFilter;
        }
    }
}
