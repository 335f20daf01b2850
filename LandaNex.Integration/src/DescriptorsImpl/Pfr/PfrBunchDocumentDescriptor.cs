/*
 * Describes a PFR bunch document. It passes the fixed kind "bunch" and the source content type to
 * the DocumentDescriptor base, then copies file, registration, form, correction and period data.
 * It also turns the bunch type enum into a label through PfrBunchTypeDescriptor. Instances come
 * only from Create, through DescriptorsFactory.CreateSafely.
 */
using System;
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Pfr;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Pfr
{
	internal class PfrBunchDocumentDescriptor : DocumentDescriptor, IPfrBunchDocumentDescriptor
	{
		private PfrBunchDocumentDescriptor([NotNull] IPFRBunchDocument source)
			: base(source, "bunch", source.ContentType)
		{
			FileName = source.FileName;
			RegistrationNumber = source.PfrRegistrationNumber;
			FormName = source.FormName;
			CorrectionType = source.CorrectionType;
			// A missing ReportingPeriod leaves both the begin and end dates null instead of
			// throwing.
			ReportingPeriodBegin = source.ReportingPeriod?.Begin;
			ReportingPeriodEnd = source.ReportingPeriod?.End;
			FormType = source.FormType;
			// The source's BunchNumber is exposed under the name BatchNumber.
			BatchNumber = source.BunchNumber;
			// Holds null when GetDescription has no label for the bunch type.
			BunchType = PfrBunchTypeDescriptor.GetDescription(source.PfrBunchType);
		}

		public string FileName { get; private set; }

		public string RegistrationNumber { get; private set; }

		public string FormName { get; private set; }

		public string CorrectionType { get; private set; }

		public DateTime? ReportingPeriodBegin { get; private set; }

		public DateTime? ReportingPeriodEnd { get; private set; }

		public string FormType { get; private set; }

		public int BatchNumber { get; private set; }

		public string BunchType { get; private set; }

		public static IPfrBunchDocumentDescriptor Create([CanBeNull] IPFRBunchDocument source)
		{
			return DescriptorsFactory.CreateSafely(source, s => new PfrBunchDocumentDescriptor(s));
		}
	}
}
