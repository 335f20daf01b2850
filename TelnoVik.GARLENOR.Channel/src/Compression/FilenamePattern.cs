namespace TelnoVik.GARLENOR.Channel.Compression
{
	/// <summary>
	/// Picks an archive entry by its name.
	/// </summary>
	public abstract class FilenamePattern
	{
		public abstract bool Matches(string filename);
	}
}
