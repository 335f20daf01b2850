/*
 * Keeps the set of token lexemes currently recognised, each mapped to its schema node and limited
 * to nodes of the table's category or the common category. Loading a node recurses into its
 * children, but a child with an io/ambiguity element is only registered. That child is loaded
 * later, when ResolveAmbiguity finds all of its depends tokens in the buffer and its formula
 * evaluates to true. RemoveTokens undoes a load and closes any ambiguity the load had opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class TokensTable
	{
		public TokensTable(Category category)
		{
			this.category = category;
		}

		public void AddTokens(SchemaTreeNode schemaTreeNode)
		{
			if (!NeedLoad(schemaTreeNode))
				return;
			foreach (
				string lexeme in
					schemaTreeNode.GetNodeList("io").Where(NeedLoad).Select(ioNode => ioNode.GetAttribute("lexeme")).Where
						(lexeme => lexeme != ""))
				tokens.Add(lexeme, schemaTreeNode);
			foreach (SchemaTreeNode childNode in schemaTreeNode.GetNodeList("node"))
			{
				SchemaTreeNode ioAmbiguityNode = childNode.GetSingleNode("io/ambiguity");
				if (ioAmbiguityNode == null)
					AddTokens(childNode);
				else
					ambiguities.Add(childNode, new Ambiguity(ioAmbiguityNode));
			}
		}

		public void RemoveTokens(SchemaTreeNode schemaTreeNode)
		{
			if (!NeedLoad(schemaTreeNode))
				return;
			foreach (SchemaTreeNode ioNode in schemaTreeNode.GetNodeList("io[@lexeme]").Where(NeedLoad))
				tokens.Remove(ioNode.GetAttribute("lexeme"));

			foreach (SchemaTreeNode childNode in schemaTreeNode.GetNodeList("node"))
				if (childNode.GetSingleNode("io/ambiguity") == null)
					RemoveTokens(childNode);
				else
				{
					// Closing happens before unregistering because CloseIfAmbiguityWasOpened looks
					// the node up in ambiguities.
					CloseIfAmbiguityWasOpened(childNode);
					ambiguities.Remove(childNode);
				}
		}

		public SchemaTreeNode FindTreeNode(Token token)
		{
			return tokens.ContainsKey(token.Name) ? tokens[token.Name] : null;
		}

		public bool IsAmbiguity(SchemaTreeNode keySchemaTreeNode)
		{
			return ambiguities.ContainsKey(keySchemaTreeNode);
		}

		public void ResolveAmbiguity(TokenBuffer tokenBuffer, Settings settings, Calculator calculator)
		{
			// Opening an ambiguity calls AddTokens, which may add to this dictionary, so a
			// snapshot of it is enumerated.
			foreach (KeyValuePair<SchemaTreeNode, Ambiguity> pair in ambiguities.ToList())
			{
				SchemaTreeNode ambiguityOwner = pair.Key;
				Ambiguity ambiguity = pair.Value;
				// An ambiguity whose formula evaluates to false stays closed and is tried again on
				// a later call; ambiguities registered during this pass are first seen on the next
				// call.
				if (ambiguity.CanResolve(tokenBuffer))
				{
					string formula = ambiguityOwner.GetSingleNode("io/ambiguity").GetAttribute("formula");
					object value = calculator.Calculate(null, tokenBuffer, null, formula);
					try
					{
						// The formula result must be a boolean; otherwise the error names the
						// schema path, built root first, for example a/b/c/.
						if ((bool) value)
						{
							AddTokens(ambiguityOwner);
							ambiguity.IsOpen = true;
						}
					}
					catch (InvalidCastException e)
					{
						StringBuilder path = new StringBuilder();
						for (SchemaTreeNode node = ambiguityOwner; node != null; node = node.Parent)
							path.Insert(0, node.Name + "/");
						throw new InvalidOperationException("Ошибка вычисления формулы разрешения неоднозначности:\n Узел схемы: " + path, e);
					}
				}
			}
		}

		public bool CanResolve(SchemaTreeNode keySchemaTreeNode, TokenBuffer tokenBuffer)
		{
			// Throws KeyNotFoundException for a node that is not registered, so check IsAmbiguity
			// first.
			return ambiguities[keySchemaTreeNode].CanResolve(tokenBuffer);
		}

		public void CloseIfAmbiguityWasOpened(SchemaTreeNode schemaTreeNode)
		{
			if (!ambiguities.ContainsKey(schemaTreeNode))
				return;
			Ambiguity ambiguity = ambiguities[schemaTreeNode];
			if (!ambiguity.IsOpen)
				return;
			// Removing the owner's tokens also closes and unregisters any nested ambiguities it
			// had opened.
			RemoveTokens(schemaTreeNode);
			ambiguity.IsOpen = false;
		}

		private bool NeedLoad(SchemaTreeNode schemaTreeNode)
		{
			Category currentCategory = schemaTreeNode.Category;
			return currentCategory == category || currentCategory == Category.Common;
		}

		private readonly Category category;
		private readonly Dictionary<string, SchemaTreeNode> tokens = new Dictionary<string, SchemaTreeNode>();
		private readonly Dictionary<SchemaTreeNode, Ambiguity> ambiguities = new Dictionary<SchemaTreeNode, Ambiguity>();

		private class Ambiguity
		{
			public Ambiguity(SchemaTreeNode ambiguityNode)
			{
				foreach (
					string tokenName in
						ambiguityNode.GetNodeList("depends").Select(dependNode => dependNode.GetAttribute("value")))
				{
					if (string.IsNullOrEmpty(tokenName))
						throw new InvalidOperationException("Absent depend value in ambiguity node '" + ambiguityNode.Parent.GetAttribute("name") + "'");
					depends.Add(tokenName);
				}
			}

			public bool IsOpen { get; set; }

			public bool CanResolve(TokenBuffer tokenBuffer)
			{
				// An open ambiguity never reports itself as resolvable, so it is not opened twice.
				return !IsOpen && depends.All(tokenName => tokenBuffer.GetTokenValue(tokenName) != null);
			}

			private readonly List<string> depends = new List<string>();
		}
	}
}
