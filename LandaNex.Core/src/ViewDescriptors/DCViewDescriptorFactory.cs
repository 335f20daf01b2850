/*
 * Maps a loaded document circulation to the view descriptor class for its kind by testing the
 * interfaces it implements in turn and calling that class's IDC constructor. CreateList applies
 * the same mapping to a whole sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.FnsIon;
using TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.FnsReport;
using TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Pfr;
using TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Sfr;
using TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Stat;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors
{
	public static class DCViewDescriptorFactory
	{
		public static IDCViewDescriptor Create(IDC dc)
		{
			if (dc == null)
				throw new ArgumentNullException(nameof(dc));

			// The checks run top to bottom and the first matching interface wins. A document
			// implementing several of them, for example both IPfrLetterDC and ILetterDC, gets the
			// descriptor of the earlier check. Reordering the checks changes which descriptor such
			// a document receives.
			if (dc is IFns534ReportDC)
				return new Fns534ReportDCViewDescriptor((IFns534ReportDC) dc);

			if (dc is IMNSReportDC)
				return new MnsReportDCViewDescriptor((IMNSReportDC) dc);

			if (dc is IFnsIonDC)
				return new FnsIonDCViewDescriptor((IFnsIonDC) dc);

			if (dc is IPfrLetterDC)
				return new PfrLetterDCViewDescriptor((IPfrLetterDC) dc);

			if (dc is ILetterDC)
				return new FnsLetterDCViewDescriptor((ILetterDC) dc);

			if (dc is IPFRReportDC)
				return new PfrDCViewDescriptor((IPFRReportDC) dc);

			if (dc is IFssDC)
				return new FssDCViewDescriptor((IFssDC)dc);

			if (dc is IStatReportDC)
				return new StatReportDCViewDescriptor((IStatReportDC)dc);

			if (dc is IFns534SubmissionDC)
				return new Fns534SubmissionDCViewDescriptor((IFns534SubmissionDC) dc);

			if (dc is ISfrReportDC)
				return new SfrReportDcViewDescriptor((ISfrReportDC) dc);

			// A document matching none of the interfaces throws rather than being skipped.
			throw new ArgumentOutOfRangeException(nameof(dc), "Неизвестный тип ДО-та");
			
		}

		[NotNull]
		public static List<IDCViewDescriptor> CreateList([NotNull] IEnumerable<IDC> dcs)
		{
			// ToList builds every descriptor at once. A null entry or an unknown document type
			// anywhere in the sequence therefore throws, and no partial list is returned.
			return dcs.Select(dc => Create(dc)).ToList();
		}
	}
}
