/*
 * Flattens a failed document circulation record into string identifiers and a list of
 * failed-package descriptors, turning numeric ids into strings with ToNumericString.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl
{
	internal class BadDCInfoDescriptor : IBadDCInfoDescriptor
	{
		private BadDCInfoDescriptor([NotNull] IBadDCInfo source)
		{
			Id = source.Id.ToNumericString();
			DCId = source.DocumentCirculationId.ToNumericString();
			// Each bad transaction becomes one descriptor through BadPackageInfoDescriptor.Create,
			// and ToList copies them once so later reads do not re-run the projection.
			BadPackageInfos = source.BadTransactionInfos.Select(s => BadPackageInfoDescriptor.Create(s)).ToList();
		}

		[NotNull]
		public string Id { get; private set; }

		[NotNull]
		public string DCId { get; private set; }

		[NotNull]
		public ICollection<IBadPackageInfoDescriptor> BadPackageInfos { get; private set; }

		public static IBadDCInfoDescriptor Create([CanBeNull] IBadDCInfo source)
		{
			return DescriptorsFactory.CreateSafely(source, s => new BadDCInfoDescriptor(s));
		}
	}
}
