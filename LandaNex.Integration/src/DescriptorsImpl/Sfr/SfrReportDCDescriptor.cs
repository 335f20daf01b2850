/*
 * Describes an SFR report document circulation. The descriptor adds the inspection, an integration
 * status string and descriptors for the circulation's documents to the DCDescriptor base. The
 * status comes from a shared SfrReportDCStatusConverter, and the document descriptors come from a
 * shared SfrDocumentDescriptorFactory. Both are computed once in the constructor and returned
 * unchanged afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Sfr;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Sfr.DocumentDescriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Sfr
{
	internal class SfrReportDCDescriptor : DCDescriptor, ISfrReportDCDescriptor
	{
		private readonly string status;
		private readonly ICollection<IDocumentDescriptor> documentDescriptors;

		/// <summary>
		/// Both helpers are static and shared by every instance, since each call relies only on its
		/// argument.
		/// </summary>
		private static readonly SfrReportDCStatusConverter sfrReportDcStatusConverter = new SfrReportDCStatusConverter();
		private static readonly IDocumentDescriptorFactory documentDescriptorFactory = new SfrDocumentDescriptorFactory();

		private SfrReportDCDescriptor([NotNull] ISfrReportDC source, [CanBeNull] IOrganizationDescriptor organization)
			: base(source, organization)
		{
			Inspection = InspectionDescriptor.Create(source.SfrInspection);
			// The converter throws ArgumentOutOfRangeException for a UI status it does not map, so
			// an unmapped status makes this constructor throw.
			status = sfrReportDcStatusConverter.ConvertForIntegration(source.UIStatus);
			documentDescriptors = source
				.GetDocuments()
				.Select(document => documentDescriptorFactory.Create(document))
				.Where(descriptor => descriptor != null)
				.ToList();
		}

		public override ICollection<IDocumentDescriptor> GetDocuments()
		{
			return documentDescriptors;
		}

		public override string Status
		{
			get { return status; }
		}

		public IInspectionDescriptor Inspection { get; }

		/// <summary>
		/// The organization is captured by the lambda and passed unchanged to the base
		/// DCDescriptor.
		/// </summary>
		public static ISfrReportDCDescriptor Create(ISfrReportDC source, IOrganizationDescriptor organization)
		{
			return DescriptorsFactory.CreateSafely(source, dc => new SfrReportDCDescriptor(dc, organization));
		}
	}
}
