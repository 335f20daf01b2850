/*
 * Judges a resource set valid when it is non-empty and a snapshot can be built from it; because
 * Build stores the snapshot on holder inputs, validating can also fill that cache.
 */
using Kontur.FormsClassification.Core.Unitor;
using Kontur.FormsClassification.Core.Tools;
using Kontur.FormsClassification.Exceptions;
using Kontur.FormsClassification.Core.ResourceProviders;

namespace Kontur.FormsClassification.Core
{
	public class ResourceValidator : IResourceValidator
	{
		private readonly IClassificationSnapshotBuilder snapshotBuilder;

		public ResourceValidator(IClassificationSnapshotBuilder snapshotBuilder)
		{
			this.snapshotBuilder = snapshotBuilder;
		}

		public bool Validate(IResourcesIdentified resourcesIdentified)
		{
			if(resourcesIdentified.Resources.Count == 0)
				return false;

			return snapshotBuilder.TryBuild(resourcesIdentified) != null;
		}
	}
}
