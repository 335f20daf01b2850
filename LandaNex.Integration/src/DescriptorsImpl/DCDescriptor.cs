/*
 * Holds the common snapshot of a document circulation (numeric id, type name, flags, times and
 * organization), taken once in the constructor, and leaves the status and document list to
 * subclasses. The two finders search whatever GetDocuments returns and call it again on every
 * lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl
{
	internal abstract class DCDescriptor : IDCDescriptor
	{
		[NotNull]
		public abstract string Status { get; }

		[NotNull]
		public abstract ICollection<IDocumentDescriptor> GetDocuments();

		protected DCDescriptor([NotNull] IDC source, [CanBeNull] IOrganizationDescriptor organization)
		{
			Id = source.Id.ToNumericString();
			DCType = source.DCType.ToString();
			IsArchived = source.IsArchived;
			IsRead = source.IsRead;
			CreateTime = source.CreateTime;
			SendTime = source.SendTime;
			Organization = organization;
		}

		[CanBeNull]
		public IOrganizationDescriptor Organization { get; private set; }

		[NotNull]
		public string Id { get; private set; }

		[NotNull]
		public string DCType { get; private set; }

		public bool IsArchived { get; private set; }

		public bool IsRead { get; private set; }

		public DateTime CreateTime { get; private set; }

		[CanBeNull]
		public DateTime? SendTime { get; private set; }

		[NotNull]
		public ICollection<IDocumentDescriptor> FindDocumentsByType([NotNull] string documentType)
		{
			// Matching uses ==, so type names must match exactly, including case. No match gives
			// an empty list, not null.
			return GetDocuments().Where(doc => doc.DocumentType == documentType).ToList();
		}

		[CanBeNull]
		public IDocumentDescriptor FindDocumentById([NotNull] string documentId)
		{
			// Returns the first document whose Id equals documentId, or null when none does. With
			// duplicate ids, only the earliest is returned.
			return GetDocuments().FirstOrDefault(doc => doc.Id == documentId);
		}
	}
}
