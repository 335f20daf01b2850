/*
 * Base for filename generators: subclasses choose how a GUID becomes text, and
 * CreateUniqueFilename appends an extension to a fresh GUID from a replaceable source.
 */
using System;

namespace TelnoVik.GARLENOR.Channel.FilenameGeneration
{
	public abstract class BaseFilenameGenerator : IFilenameGenerator
	{
		public GuidCreator GuidCreator
		{
			set { guidCreator = value; }
		}

		public abstract string CreatePackageDescriptionFilename();
		public abstract string CreateDocumentFilename();
		public abstract string CreateArchiveFilename(string fromId, string toId, string dcType, string transactionType);

		protected abstract string ConvertGuidToString(Guid guid);

		protected string CreateUniqueFilename(string extension)
		{
			return ConvertGuidToString(guidCreator()) + extension;
		}

		/// <summary>
		/// Defaults to Guid.NewGuid; the set-only GuidCreator property can swap in another source.
		/// </summary>
		private GuidCreator guidCreator = Guid.NewGuid;
	}
}
