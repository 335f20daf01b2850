/*
 * Queues tokens pulled one at a time from a scanner, so later steps can peek at the head and look
 * ahead by token name.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.DOM.Helpers;

namespace TelnoVik.GARLENOR.DOM
{
	public class TokenBuffer : ITokenList
	{
		public TokenBuffer(IScaner scaner)
		{
			this.scaner = scaner;
		}

		public bool Empty { get { return bufferedTokens.Count == 0; } }

		public bool InsertNextToken()
		{
			Token token = scaner.NextToken();
			// The EOF token is queued too, and its arrival is signalled by returning false.
			bufferedTokens.Enqueue(token);
			return !Token.EOF.Match(token);
		}

		public string GetTokenValue(string tokenName)
		{
			// Searches every buffered token, not just the head, and takes the first one with a
			// matching name.
			return bufferedTokens.FirstOrDefault(t => t.Name == tokenName).Return(t => t.Value);
		}

		public Token GetHeadToken()
		{
			return Empty ? null : bufferedTokens.Peek();
		}

		public void RemoveHeadToken()
		{
			// Queue.Dequeue throws on an empty queue, so check Empty or GetHeadToken first.
			bufferedTokens.Dequeue();
		}

		private readonly IScaner scaner;
		private readonly Queue<Token> bufferedTokens = new Queue<Token>();
	}
}
