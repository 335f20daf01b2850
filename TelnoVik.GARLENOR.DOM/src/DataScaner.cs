using System.Collections.Generic;
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
	/// <summary>
	/// Scanner over a token list that a subclass fills in its constructor; empty (null) slots are
	/// skipped, and EOF follows the last token.
	/// </summary>
	public abstract class DataScaner : IScaner
	{
		protected List<Token> tokens = new List<Token>();
		private int currentTokenIndex;

		public Token NextToken()
		{
			while (currentTokenIndex < tokens.Count)
			{
				var token = tokens[currentTokenIndex++];
				if (token != null)
					return token;
			}
			return Token.EOF;
		}

		/// <summary>
		/// Value of the form's requisite &lt;req name="..." value="..."/&gt;; a missing one gives
		/// an empty string.
		/// </summary>
		protected static string GetRequisite(XmlElement formElement, string requisiteName)
		{
			foreach (XmlElement requisiteElement in formElement.SelectNodes("req"))
				if (requisiteElement.GetAttribute("name") == requisiteName)
					return requisiteElement.GetAttribute("value");
			return string.Empty;
		}
	}
}
