/*
 * Persistent record that pairs a document id with a file name. The public constructor generates a
 * new random row id itself, and the parameterless constructor is only for NHibernate.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns
{
	public class FnsDocumentFilename
	{
		[OnlyForNHibernate]
		private readonly Guid id;

		[OnlyForNHibernate]
		public FnsDocumentFilename()
		{
		}

		public FnsDocumentFilename(Guid documentId, [NotNull] string fileName)
		{
			id = Guid.NewGuid();
			DocumentId = documentId;
			Filename = fileName;
		}

		public Guid DocumentId { get; private set; }

		[NotNull]
		public string Filename { get; private set; }

		/// <summary>
		/// Field descriptor for the Filename property of this type.
		/// </summary>
		public static readonly Field filenameField = new Field(typeof(FnsDocumentFilename), "Filename");
	}
}
