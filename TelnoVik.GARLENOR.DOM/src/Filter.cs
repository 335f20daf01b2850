/*
 * Base for token pipeline steps; Process reports whether to move to the next token, try the next
 * filter, or stop.
 */
namespace TelnoVik.GARLENOR.DOM
{
    public abstract class Filter
    {
        public enum Result
        {
            NextToken,
            NextFilter,
            Stop,
        }

        public abstract Result Process(TokensTable tokensTable, Branch currentBranch, TokenBuffer tokenBuffer, Settings settings, Calculator calculator); 
    }
}
