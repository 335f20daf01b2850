/*
 * Letter circulation exchanged with PFR. Its UI status is converted from LetterStatus. Replies are
 * allowed only when the letter direction is FromUpfr. The organization reported to the base class
 * is the PFR organization.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter
{
	public class PfrLetterDC : LetterDCBase, IPfrLetterDC
	{
		public PfrLetterDC(Guid id, DateTime createTime)
			: base(id, createTime)
		{
		}

		[OnlyForNHibernate]
		private PfrLetterDC()
		{
		}

		public override DCUIStatus UIStatus { get { return PfrLetterDCStatusConverter.GetDCStatus(LetterStatus); } }

		public IPFROrganization PfrOrganization { get; set; }
		public PFRInspection PfrInspection { get; set; }
		public string PfrRegistrationNumber { get; set; }

		public override bool CanReply
		{
			// Letters in any other direction cannot be replied to.
			get { return LetterDirection == PfrLetterDirection.FromUpfr; }
		}

		public PfrLetterDirection LetterDirection { get; set; }
		public PfrLetterDCStatus LetterStatus { get; set; }

		protected override IOrganization OrganizationInner
		{
			// The base class gets the PFR organization through this override.
			get { return PfrOrganization; }
		}
	}
}
