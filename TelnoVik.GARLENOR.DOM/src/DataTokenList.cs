/*
 * Keeps name-to-value tokens in a dictionary that subclasses fill, and exposes them for
 * enumeration and lookup.
 */
using System.Collections;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.DOM
{
	public abstract class DataTokenList : ITokenList, IEnumerable<KeyValuePair<string, string>>
	{
		private bool insertNextToken;
		protected Dictionary<string, string> tokenValues = new Dictionary<string, string>();

		public DataTokenList()
		{
			insertNextToken = true;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return tokenValues.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public bool InsertNextToken()
		{
			// Only the first call returns true; every later call returns false.
			if (!insertNextToken) return false;
			insertNextToken = false;
			return true;
		}

		public string GetTokenValue(string tokenName)
		{
			// Returns null for an unknown name instead of throwing.
			return tokenValues.ContainsKey(tokenName) ? tokenValues[tokenName] : null;
		}
	}
}
