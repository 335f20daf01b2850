using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
	public static class EnumerableEqualityComparer
	{
		/// <summary>
		/// Equal when both are null, or both hold equal elements in the same order.
		/// </summary>
		public static bool AreEqual<T>(IEnumerable<T> first, IEnumerable<T> second)
		{
			if(ReferenceEquals(first, second))
				return true;
			if(first == null || second == null)
				return false;
			return first.SequenceEqual(second);
		}
	}
}
