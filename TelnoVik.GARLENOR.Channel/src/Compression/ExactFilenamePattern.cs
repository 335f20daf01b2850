/*
 * Filename pattern that accepts only a name identical to the stored one, compared ordinally and
 * case-sensitively, so a null name never matches.
 */
using System;

namespace TelnoVik.GARLENOR.Channel.Compression
{
	public class ExactFilenamePattern : FilenamePattern
	{
		public ExactFilenamePattern(string filename)
		{
			if(filename == null)
				throw new ArgumentNullException("filename");

			this.filename = filename;
		}

		public override bool Matches(string name)
		{
			return string.Equals(name, filename, StringComparison.Ordinal);
		}

		public override string ToString()
		{
			return filename;
		}

		private readonly string filename;
	}
}
