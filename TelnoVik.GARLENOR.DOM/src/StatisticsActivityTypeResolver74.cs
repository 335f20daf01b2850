/*
 * Precomputes the quote string of each column for every row of a statistics schema, then hands
 * those quotes out in order as the values of a row are resolved. The constructor fills
 * TokensStringAttributes from the schema token nodes. GetTypedValue walks that table with a cursor
 * shared across calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	public class StatisticsActivityTypeResolver74 : StatisticsActivityTypeResolver
	{
		public Hashtable TokensStringAttributes { get; private set; }

		public StatisticsActivityTypeResolver74(IEnumerable<SchemaTreeNode> tokenNodesList, TypesBase typesBase)
		{
			TokensStringAttributes = new Hashtable();
			foreach (SchemaTreeNode tokenNode in tokenNodesList)
			{
				// The io lexeme must be an integer row number; Convert.ToInt32 throws on other
				// text, and Hashtable.Add throws on a repeated row.
				string lexeme = tokenNode.GetSingleNode("io").GetAttribute("lexeme");
				int row = Convert.ToInt32(lexeme);
				ArrayList attributes = new ArrayList();
				TokensStringAttributes.Add(row, attributes);
				// Each leaf node is one column, including the token node itself when it has no
				// children; an untyped column gets an empty quote.
				List<SchemaTreeNode> inputTokenNodes = tokenNode.GetNodeList("descendant-or-self::node[not(node)]");
				foreach (SchemaTreeNode inputTokenNode in inputTokenNodes)
				{
					string quote = "";
					string typeAttribute = inputTokenNode.GetAttribute("type");
					if (typeAttribute != "")
					{
						DataType dataType = typesBase.GetType(typeAttribute);
						quote = dataType.Quote;
					}
					attributes.Add(quote);
				}
			}

			currentIndex = 0;
		}

		public string GetTypedValue(ActivityStatistics activityStatistics, bool isSameRow)
		{
			// The first call must pass isSameRow false, since that call selects the row's quote
			// list. For a row with three columns, calls false, true, true use quotes 0, 1 and 2,
			// and a fourth true call throws.
			if (isSameRow)
			{
				if (++currentIndex >= currentTokenAttributes.Count)
					throw new ArgumentOutOfRangeException(string.Format("Слишком много колонок в строке. Показатель[{0}]", activityStatistics));
			}
			else
			{
				currentTokenAttributes = (ArrayList) TokensStringAttributes[activityStatistics.RowName];
				if (currentTokenAttributes == null)
					throw new ArgumentOutOfRangeException(string.Format("В описании отсутствует строка. Показатель[{0}]", activityStatistics));
				currentIndex = 0;
			}
			return activityStatistics.GetValue((string) currentTokenAttributes[currentIndex]);
		}

		private int currentIndex;
		private ArrayList currentTokenAttributes;
	}
}
