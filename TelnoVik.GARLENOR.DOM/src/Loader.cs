/*
 * Loads a token stream into a DataTree. Load creates the tree and can start a transaction and an
 * error log before creating the root. It then calls Append. Append feeds each head token through
 * four filters in a fixed order until one returns something other than NextFilter. It stops at EOF
 * or Stop, then pops the branch back to the parent of the subroot's schema node. LoadResult
 * bundles the tree with the stop key and error log; each of these is null when it was not started.
 */
using System;
using System.Resources;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class Loader
	{
		public static LoadResult Load(TokenBuffer tokenBuffer, SchemaFactory schemaFactory, Settings settings, bool startTransaction, bool startErrorLog, Category category)
		{
			DataTree dataTree = new DataTree(schemaFactory, settings);
			Transaction.StopKey stopKey = null;
			ErrorLog errorLog = null;
			// Both are started before the root node is created.
			if (startTransaction) stopKey = dataTree.StartTransaction();
			if (startErrorLog) errorLog = dataTree.StartErrorLog();
			DataTreeNode rootNode = dataTree.CreateRootNode();
			Append(tokenBuffer, settings, rootNode, category);
			return new LoadResult(dataTree, stopKey, errorLog);
		}

		public static void Append(TokenBuffer tokenBuffer, Settings settings, DataTreeNode subroot, Category category)
		{
			DataTree dataTree = subroot.DataTree;
			SchemaTreeNode rootSchemaNode = subroot.CorrespondingSchemaTreeNode;
			Branch currentBranch = new Branch(subroot, category);
			TokensTable tokensTable = new TokensTable(category);
			tokensTable.AddTokens(rootSchemaNode);
			// Primes the buffer so the first GetHeadToken has a token to read.
			tokenBuffer.InsertNextToken();
			Token token;
			while (!Token.EOF.Match(token = tokenBuffer.GetHeadToken())) 
			{
				Filter.Result result = Filter.Result.NextFilter;
				Calculator calculator = dataTree.Calculator;
				result = FilterToken(tokensTable, currentBranch, tokenBuffer, settings, calculator, result);
				if (result == Filter.Result.Stop) break;
				// Only NextToken consumes the head. Any other result, including NextFilter after
				// all four filters, leaves the same token at the head for the next pass.
				if (result == Filter.Result.NextToken) tokenBuffer.RemoveHeadToken();
				// Refills the buffer as soon as it runs out, so the loop condition always sees a
				// head token.
				if (tokenBuffer.Empty) tokenBuffer.InsertNextToken();
			}
			// Receives the last token read, either EOF or the token that triggered Stop.
			currentBranch.Pop(rootSchemaNode.Parent, tokensTable, token);
		}
		
	   private static Filter.Result FilterToken(TokensTable tokensTable, Branch currentBranch, TokenBuffer tokenBuffer, Settings settings, Calculator calculator, Filter.Result result)
		{
			// The chain stops at the first filter that returns something other than NextFilter, so
			// filters later in the array see only tokens that earlier ones passed on.
			for (int i = 0; i < filters.Length && result == Filter.Result.NextFilter; i++)
				result = filters[i].Process(tokensTable, currentBranch, tokenBuffer, settings, calculator);
			return result;
		}

		/// <summary>
		/// Shared by every load; the array order sets the order in which filters run.
		/// </summary>
		private static readonly Filter[] filters = new Filter[] { new ErrorFilter(), new EndingFilter(), new AmbiguityFilter(), new TokenFilter() };
	}

	public class LoadException : Exception
	{
		public LoadException(string message)
			: base(message)
		{}
	}

	public class LoadResult
	{
		public LoadResult(DataTree dataTree, Transaction.StopKey stopKey, ErrorLog errorLog)
		{
			DataTree = dataTree;
			StopKey = stopKey;
			ErrorLog = errorLog;
		}

		public DataTree DataTree { get; private set; }

		public Transaction.StopKey StopKey { get; private set; }

		public ErrorLog ErrorLog { get; private set; }
	}
}
