/*
 * View of a PFR letter circulation that adds direction, the organization's PFR registration
 * number, status and inspection title to the shared letter fields.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Letter
{
	internal class PfrLetterDCViewDescriptor : LetterDCViewDescriptor, IPfrLetterDCViewDescriptor
	{
		public PfrLetterDCViewDescriptor(IRowValuesRetriever retriever, PfrLetterTable table)
			: base(retriever, table)
		{
			Direction = retriever.Get<string>(table.Direction);
			PfrOrgRegNum = retriever.Get<string>(table.PfrOrgRegNum);
			Status = (PfrLetterDCStatus)retriever.Get<ushort>(table.Status);
			InspectionTitle = retriever.Get<string>(table.InspectionTitle);
			DCUIStatus = PfrLetterDCStatusConverter.GetDCStatus(Status);
		}

		public PfrLetterDCViewDescriptor([NotNull] IPfrLetterDC dc)
			: base(dc)
		{
			// Direction is kept as text. A missing direction becomes an empty string, which never
			// equals FromUpfr, so such letters cannot be replied to.
			Direction = dc.LetterDirection != null ? dc.LetterDirection.ToString() : string.Empty;
			// Several registration numbers are joined with "; ", so "A" and "B" give "A; B". The
			// row path reads the single Pfr_RegNumber column instead.
			PfrOrgRegNum = dc.PfrOrganization != null ? TextHelper.Join("; ", dc.PfrOrganization.RegNumbers) : string.Empty;
			Status = dc.LetterStatus;
			InspectionTitle = dc.PfrInspection.Title;
			DCUIStatus = PfrLetterDCStatusConverter.GetDCStatus(Status);
		}

		public string Direction { get; private set; }
		public string PfrOrgRegNum { get; private set; }
		public PfrLetterDCStatus Status { get; private set; }
		public string InspectionTitle { get; private set; }

		/// <summary>
		/// Replies are possible only when the direction text equals the name of
		/// PfrLetterDirection.FromUpfr.
		/// </summary>
		public override bool CanReply
		{
			get { return Direction == PfrLetterDirection.FromUpfr.ToString(); }
		}
	}
}
