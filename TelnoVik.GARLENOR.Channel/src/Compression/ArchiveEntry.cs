using System;
using System.IO;

namespace TelnoVik.GARLENOR.Channel.Compression
{
	/// <summary>
	/// A named file of an archive; its content is read from the current position when the archive
	/// is built.
	/// </summary>
	public class ArchiveEntry
	{
		public ArchiveEntry(string name, Stream content)
		{
			if(name == null)
				throw new ArgumentNullException("name");
			if(content == null)
				throw new ArgumentNullException("content");

			this.name = name;
			this.content = content;
		}

		public string Name { get { return name; } }
		public Stream Content { get { return content; } }

		private readonly string name;
		private readonly Stream content;
	}
}
