
/*
 * Describes a PFR bunch by reading fields straight from a parsed document each time a property is
 * accessed. No value is cached, and the bunch type is resolved anew from FormName on every read.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;


namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
	public class PfrBunchDescriptor : IPfrBunchDescriptor
	{
		public PfrBunchDescriptor([NotNull] LandaNexPfrDocument pfrDocument)
		{
			this.pfrDocument = pfrDocument;
		}

		public LandaNexDatePeriod ReportingPeriod { get { return pfrDocument.ReportingPeriod; } }

		/// <summary>
		/// GetPfrBunchType throws for a form name it does not recognise, so reading this property
		/// can throw.
		/// </summary>
		public PfrBunchType PfrBunchType { get { return pfrBunchTypeResolver.GetPfrBunchType(FormName); } }

		public string FormType { get { return pfrDocument.FormType; } }

		public string PfrRegistrationNumber { get { return pfrDocument.RegNumber; } }

		public string FormName { get { return pfrDocument.FormName; } }

		[CanBeNull]
		public int? FormVersion { get { return PfrBunchHelper.GetFormVersion(pfrDocument); } }

		public string FormatFileName { get { return pfrDocument.FileName; } }

		public int BunchNumber { get { return pfrDocument.BunchNumber; } }

		public string CorrectionType { get { return pfrDocument.CorrectionType; } }

		/// <summary>
		/// Shared by all instances; PfrBunchTypeResolver has no fields, so sharing it carries no
		/// state between them.
		/// </summary>
		private static readonly PfrBunchTypeResolver pfrBunchTypeResolver = new PfrBunchTypeResolver();
		private readonly LandaNexPfrDocument pfrDocument;
	}
}
