/*
 * A pair of an XPath and a flag, true by default, that says whether to include the subtree; both
 * are read-only from outside.
 */
namespace TelnoVik.GARLENOR.DOM
{
	public class XPathInfo
	{
		public XPathInfo(string xpath, bool withSubtree = true)
		{
			XPath = xpath;
			WithSubtree = withSubtree;
		}

		public string XPath { get; private set; }
		public bool WithSubtree { get; private set; }
	}
}
