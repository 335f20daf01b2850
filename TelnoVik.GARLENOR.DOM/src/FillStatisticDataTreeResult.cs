/*
 * Carries the result of building the combined tree. The first constructor marks success with the
 * tree and an empty error list. The second marks failure with the given errors and a null tree.
 */
using System.Collections.Specialized;

namespace TelnoVik.GARLENOR.DOM
{
	public class FillStatisticDataTreeResult
	{
		public FillStatisticDataTreeResult(DataTree statisticDataTree)
		{
			Succeeded = true;
			Errors = new StringCollection();
			StatisticDataTree = statisticDataTree;
		}

		public FillStatisticDataTreeResult(StringCollection errors)
		{
			Succeeded = false;
			Errors = errors;
			StatisticDataTree = null;
		}

		public bool Succeeded { get; private set; }

		public StringCollection Errors { get; private set; }

		public DataTree StatisticDataTree {get; private set;}
	}
}
