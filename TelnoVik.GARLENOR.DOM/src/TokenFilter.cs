/*
 * Handles the token at the head of the buffer. It finds the token's schema node, plans which
 * schema branch must be built to reach that node, then pops the current branch back and builds the
 * planned branch. An unknown name, or a name that no plan can place, adds an error to the branch
 * and still moves on to the next token.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class TokenFilter : Filter
	{
		public override Result Process(TokensTable tokensTable, Branch currentBranch, TokenBuffer tokenBuffer, Settings settings, Calculator calculator)
		{
			// The buffer must hold a token here, because GetHeadToken returns null when the buffer
			// is empty.
			Token currentToken = tokenBuffer.GetHeadToken();
			SchemaTreeNode tokenSchemaTreeNode = tokensTable.FindTreeNode(currentToken);
			if (tokenSchemaTreeNode == null)
			{
				currentBranch.AddError(
					"Синтаксическая ошибка: неизвестное имя '" + currentToken.Name + "'", currentToken, ErrorLevel.Error);
				return Result.NextToken;
			}

			BuildingPlan buildingPlan = new BuildingPlan(tokenSchemaTreeNode);
			List<SchemaTreeNode> schemaBranchToCreate = buildingPlan.GetSchemaBranchToCreate(currentBranch);
			if (schemaBranchToCreate == null)
			{
				currentBranch.AddError(
					"Синтаксическая ошибка: имя '" + currentToken.Name + "' не ожидалось", currentToken, ErrorLevel.Error);
				return Result.NextToken;
			}

			SchemaTreeNode schemaTreeNode = schemaBranchToCreate[schemaBranchToCreate.Count - 1];
			currentBranch.Pop(schemaTreeNode, tokensTable, currentToken);
			currentBranch.Build(schemaBranchToCreate, tokensTable, currentToken);
			return Result.NextToken;
		}
	}
}
