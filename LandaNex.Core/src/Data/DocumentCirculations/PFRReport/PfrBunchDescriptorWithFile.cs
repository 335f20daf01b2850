/*
 * Pairs a bunch descriptor with the file it came from. Equality and the hash code go by the file
 * alone, so two wrappers around the same file compare equal even when their descriptors differ.
 */
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools;


namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
	public class PfrBunchDescriptorWithFile : IPfrBunchDescriptorWithFile
	{
		public PfrBunchDescriptorWithFile([NotNull] IPfrBunchDescriptor bunchDescriptor, [NotNull] File file)
		{
			this.bunchDescriptor = bunchDescriptor;
			this.file = file;
		}

		public File File { get { return file; } }

		public IPfrBunchDescriptor PfrBunchDescriptor { get { return bunchDescriptor; } }
		private readonly IPfrBunchDescriptor bunchDescriptor;
		private readonly File file;

		#region Equals, GetHashCode

		public bool Equals(PfrBunchDescriptorWithFile other)
		{
			if (other == null)
				return false;

			if (ReferenceEquals(this, other))
				return true;

			return Equals(other.file, file);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;
			// The exact-type test means a subclass instance never equals a plain one, which keeps
			// Equals symmetric.
			if (obj.GetType() != typeof(PfrBunchDescriptorWithFile))
				return false;
			return Equals((PfrBunchDescriptorWithFile)obj);
		}

		public override int GetHashCode()
		{
			// Hashes only the file, matching what Equals compares.
			return file == null ? 0 : file.GetHashCode();
		}

		#endregion
	}
}
