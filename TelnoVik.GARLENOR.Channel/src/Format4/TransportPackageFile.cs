/*
 * Describes one transport package file found on disk, with the recipient id taken from its file
 * name. Instances are built only inside the assembly. CreationTime holds DateTime.MinValue when
 * the listing was not sorted by creation time.
 */
using System;
using System.IO;

namespace TelnoVik.GARLENOR.Channel.Format4
{
	public class TransportPackageFile
	{
		internal TransportPackageFile(FileInfo fileInfo, DateTime creationTime, string recipientId)
		{
			this.fileInfo = fileInfo;
			this.creationTime = creationTime;
			this.recipientId = recipientId;
		}

		public FileInfo FileInfo { get { return fileInfo; } }
		public string RecipientId { get { return recipientId; } }
		internal DateTime CreationTime { get { return creationTime; } }

		private readonly FileInfo fileInfo;
		private readonly DateTime creationTime;
		private readonly string recipientId;
	}
}
