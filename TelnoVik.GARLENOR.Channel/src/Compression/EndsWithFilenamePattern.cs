/*
 * Filename pattern that accepts any name ending with a given suffix, ignoring case, and prints
 * itself as "*" followed by the suffix.
 */
using System;

namespace TelnoVik.GARLENOR.Channel.Compression
{
	/// <summary>
	/// Matches names by their ending, case-insensitively, e.g. ".xml".
	/// </summary>
	public class EndsWithFilenamePattern : FilenamePattern
	{
		public EndsWithFilenamePattern(string ending)
		{
			if(ending == null)
				throw new ArgumentNullException("ending");

			this.ending = ending;
		}

		public override bool Matches(string name)
		{
			// A null name never matches, and an empty ending matches every non-null name.
			return name != null && name.EndsWith(ending, StringComparison.OrdinalIgnoreCase);
		}

		public override string ToString()
		{
			return "*" + ending;
		}

		private readonly string ending;
	}
}
