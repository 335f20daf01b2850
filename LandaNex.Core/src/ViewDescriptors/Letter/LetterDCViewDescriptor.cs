/*
 * Abstract base for letter circulation views, holding what FNS and PFR letters share: receive
 * time, topic, category, attachment count and organization INN/KPP. Subclasses call one of its two
 * constructors and then set DCUIStatus, which the remove and send getters read. Letters are never
 * archivable, and the reply rule is left to each subclass.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Letter
{
	internal abstract class LetterDCViewDescriptor : DCViewDescriptor, ILetterDCViewDescriptor
	{
		public abstract bool CanReply { get; }

		protected LetterDCViewDescriptor(IRowValuesRetriever retriever, LetterTable table)
			: base(retriever, table)
		{
			// Nullable, so a null receive-time column comes back as null rather than a default
			// date.
			ReceiveDateTime = retriever.Get<DateTime?>(table.ReceiveDateTime);
			Topic = retriever.Get<string>(table.Topic);
			Category = retriever.Get<string>(table.Category);
			// Read as ushort to match the UInt16 handle in LetterTable, then stored as an int.
			AttachsCount = retriever.Get<ushort>(table.AttachsCount);
			OrganizationInn = retriever.Get<string>(table.OrgInn);
			OrganizationKpp = retriever.Get<string>(table.OrgKpp);
		}

		protected LetterDCViewDescriptor(ILetterDCBase dc)
			: base(dc)
		{
			ReceiveDateTime = dc.ReceiveTime;
			Topic = dc.LetterDocument.Topic;
			Category = dc.LetterDocument.Category;
			// The object path counts the loaded attachments array, while the row path relies on
			// the query's COALESCE for the count.
			AttachsCount = dc.Attachments.Length;
			// Without an account organization, INN and KPP stay null.
			IOrganization accountOrganization = dc.AccountOrganization;
			if (accountOrganization != null)
			{
				OrganizationInn = accountOrganization.Inn;
				OrganizationKpp = accountOrganization.Kpp;
			}
		}

		public string OrganizationInn { get; private set; }
		public string OrganizationKpp { get; private set; }

		public override bool IsAutoArchivable { get { return false; } }
		public override bool IsArchivable { get { return false; } }

		public override DCType DCType
		{
			get { return DCType.Letter; }
		}

		public DateTime? ReceiveDateTime { get; private set; }
		public string Topic { get; private set; }
		public string Category { get; private set; }
		public int AttachsCount { get; private set; }

		public override bool CanCheck
		{
			get { return LetterDCAvailability.CanCheck; }
		}

		/// <summary>
		/// Removal and sending depend on DCUIStatus, which only the subclass constructors assign.
		/// Check and print permissions do not look at any status.
		/// </summary>
		public override bool CanRemove
		{
			get { return LetterDCAvailability.CanRemove(DCUIStatus); }
		}

		public override bool CanSend
		{
			get { return LetterDCAvailability.CanSend(DCUIStatus); }
		}

		public override bool CanPrint
		{
			get { return LetterDCAvailability.CanPrint; }
		}
	}
}
