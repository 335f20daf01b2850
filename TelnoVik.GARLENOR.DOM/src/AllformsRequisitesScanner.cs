/*
 * Lays out requisite tokens in schema order. The list gets one null slot per NodesOrder entry, and
 * each requisite is stored at its index. Names that NodesOrder does not know (index -1) are
 * dropped, and unfilled slots stay null.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.DOM
{
	public class AllformsRequisitesScanner : DataScaner
	{
		public AllformsRequisitesScanner(DataTokenList formsDataTokenList, NodesOrder nodesOrder)
		{
			var searchTokens = CreatePopulated<Token>(nodesOrder.Count);
			foreach (var keyValue in formsDataTokenList)
			{
				var lexemeName = keyValue.Key;
				var nodeIndex = nodesOrder[lexemeName];
				if (nodeIndex < 0 || nodeIndex >= searchTokens.Count) continue;
				searchTokens[nodeIndex] = new Token(lexemeName, keyValue.Value, new InnerDataErrorSourceBuilder());
			}
			tokens = searchTokens;
		}

		private static List<T> CreatePopulated<T>(int length)
		{
			var list = new List<T>(length);
			for (var i = 0; i < length; i++) list.Add(default(T));
			return list;
		}
	}
}
