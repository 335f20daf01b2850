/*
 * Base for lazy read-only streams. Subclasses supply OpenContent, which runs on the first Read,
 * and every later Read forwards to the stream it returned. Length, Position, Seek, SetLength and
 * Write throw NotSupportedException.
 */
using System;
using System.IO;

namespace TelnoVik.GARLENOR.Channel.Compression
{
	/// <summary>
	/// A read-only forward stream whose content is opened on the first read. Disposing it does not
	/// close the stream it was made from.
	/// </summary>
	public abstract class ReadableStream : Stream
	{
		public byte[] ReadToEnd()
		{
			return StreamConverter.ToArray(this);
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			// Opening is put off until the first Read, so constructing the stream costs nothing
			// until it is read.
			if(content == null)
				content = OpenContent();
			return content.Read(buffer, offset, count);
		}

		public override bool CanRead { get { return true; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return false; } }
		public override long Length { get { throw new NotSupportedException(); } }

		public override long Position
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		public override void Flush()
		{
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException();
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}

		protected abstract Stream OpenContent();

		/// <summary>
		/// The opened content is disposed only on explicit disposal. The field is cleared in the
		/// finally block even if that disposal throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if(disposing && content != null)
					content.Dispose();
			}
			finally
			{
				content = null;
				base.Dispose(disposing);
			}
		}

		private Stream content;
	}
}
