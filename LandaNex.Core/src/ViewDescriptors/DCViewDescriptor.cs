/*
 * Base for the list-view summary of one document circulation, filled either from one row of the
 * list SQL query or from a loaded IDC object. Both constructors set the same common fields.
 * Subclasses add type-specific data and decide the Can* and archiving flags. CompareTo defines the
 * order descriptors take when sorted.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors
{
	internal abstract class DCViewDescriptor: IDCViewDescriptor
	{
		public Guid Id { get; private set; }

		public Guid? CreatorId { get; private set; }

		public bool IsArchived { get; set; }

		public bool IsRead { get; set; }

		public DateTime CreateTime { get; private set; }

		public DateTime? SendTime { get; set; }

		public DCUIStatus DCUIStatus { get; protected set; }

		public abstract DCType DCType { get; }

		public string OrganizationId { get; private set; }

		public string OrganizationTitle { get; private set; }

		public string OperatorName { get; private set; }

		public string InspectionCode { get; private set; }

		public bool HasErrors { get; protected set; }

		public abstract bool CanCheck { get; }

		public abstract bool CanSend { get; }

		public virtual bool CanSendWithErrors
		{
			get { return CanSend; }
		}

		public abstract bool CanRemove { get; }

		public abstract bool CanPrint { get; }

		public abstract bool IsAutoArchivable { get; }

		public abstract bool IsArchivable { get; }

		/// <summary>
		/// Puts unsent items before sent ones, newest first within each group, because each
		/// comparison is reversed (another against this). Among unsent items the date is
		/// CreateTime, among sent ones it is SendTime. For two unsent items created at 10:00 and
		/// 11:00, the 10:00 one returns 1 and sorts after. Anything that is not an
		/// IDCViewDescriptor, including null, makes this one sort after it.
		/// </summary>
		public int CompareTo(object obj)
		{
			var another = obj as IDCViewDescriptor;
			if (another == null)
				return 1;
			if (SendTime == null)
			{
				if (another.SendTime != null)
					return -1;

				return another.CreateTime.CompareTo(CreateTime);
			}

			if (another.SendTime == null)
				return 1;

			return another.SendTime.Value.CompareTo(SendTime.Value);
		}

		protected DCViewDescriptor([NotNull] IRowValuesRetriever retriever, [NotNull] DCTable table)
		{
			// new Guid(string) throws on a null or malformed id, so every row must carry a valid
			// id. The creator id, by contrast, may be null or empty and then stays null.
			Id = new Guid(retriever.Get<string>(table.Id));

			var creatorStr = retriever.Get<string>(table.CreatorId);
			if (string.IsNullOrEmpty(creatorStr))
				CreatorId = null;
			else
				CreatorId = new Guid(creatorStr);

			IsArchived = retriever.Get<bool>(table.IsArchived);
			IsRead = retriever.Get<bool>(table.IsRead);
			CreateTime = retriever.Get<DateTime>(table.CreateTime);
			SendTime = retriever.Get<DateTime?>(table.SendTime);
			OrganizationId = retriever.Get<string>(table.OrgId);
			OrganizationTitle = retriever.Get<string>(table.OrgTitle);
			OperatorName = retriever.Get<string>(table.OpName);
			InspectionCode = retriever.Get<string>(table.InspCode);
			var criticalError = retriever.Get<string>(table.CriticalBadDCInfoId);
			// Only the presence of a critical bad-info id matters here, which matches the
			// IsCritical test in the IDC constructor.
			HasErrors = criticalError != null;
		}

		protected DCViewDescriptor([NotNull] IDC dc)
		{
			Id = dc.Id;
			CreatorId = dc.CreatorId;
			IsArchived = dc.IsArchived;
			IsRead = dc.IsRead;
			CreateTime = dc.CreateTime;
			SendTime = dc.SendTime;

			IOrganization org;
			Inspection inspection;
			// The provider interfaces are tested in this order, so a document implementing more
			// than one takes its organization and inspection from the first match. Any other
			// document type is rejected.
			if (dc is IPfrSubjectsProvider)
			{
				var subjectsProvider = (IPfrSubjectsProvider)dc;
				org = subjectsProvider.PfrOrganization;
				inspection = subjectsProvider.PfrInspection;
			}
			else if (dc is IOrganizationInspectionSubjectsProvider)
			{
				var organizationInspectionSubjectsProvider = (IOrganizationInspectionSubjectsProvider)dc;
				org = organizationInspectionSubjectsProvider.Organization;
				inspection = organizationInspectionSubjectsProvider.Inspection;
			}
			else if (dc is ISfrSubjectsProvider)
			{
				var fnsSubjectsProvider = (ISfrSubjectsProvider)dc;
				org = fnsSubjectsProvider.Organization;
				inspection = fnsSubjectsProvider.SfrInspection;
			}
			else
			{
				throw new ArgumentOutOfRangeException(nameof(dc),
				      $"ДО должен реализовывать либо тип {nameof(IOrganizationInspectionSubjectsProvider)}, либо IFnsSubjectsProvider.");
			}

			// A missing organization, inspection or operator meta-info leaves the matching field
			// as an empty string, never null.
			OrganizationId = org?.GetInnKpp().ToString() ?? string.Empty;
			OrganizationTitle = org?.Title ?? string.Empty;

			var operatorMetaInfo = dc.FindMetaInfo("UserFullname");
			OperatorName = operatorMetaInfo != null ? operatorMetaInfo.Value : string.Empty;
			InspectionCode = inspection != null ? inspection.SubjectId : string.Empty;

			var badDCInfo = dc.BadDCInfo;
			HasErrors = badDCInfo != null && badDCInfo.IsCritical;
		}
	}
}
