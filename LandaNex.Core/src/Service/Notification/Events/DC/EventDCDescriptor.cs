/*
 * Snapshot of a DC's id, type, archived flag and read flag. It can be built from an IDC, from raw
 * values, or from one SQL result row read through a DCTable.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC
{
	[Immutable]
	public class EventDCDescriptor
	{
		public EventDCDescriptor(IRowValuesRetriever retriever, DCTable table)
		{
			// The id column is read as a string and parsed into a Guid, so a malformed value
			// throws FormatException.
			DCId = new Guid(retriever.Get<string>(table.Id));
			IsArchived = retriever.Get<bool>(table.IsArchived);
			IsRead = retriever.Get<bool>(table.IsRead);

			var dcDiscriminator = retriever.Get<string>(table.DCType);
			// The stored type text must match a DCDiscriminators member name exactly, or
			// Enum.Parse throws ArgumentException. The parsed member is then mapped to DCType.
			var discriminator = (DCDiscriminators)Enum.Parse(typeof(DCDiscriminators), dcDiscriminator);
			DCType = DCDiscriminatorsHelper.GetDCType(discriminator);
		}

		public EventDCDescriptor([NotNull] IDC dc) : this(dc.Id, dc.DCType, dc.IsArchived, dc.IsRead)
		{
		}

		public EventDCDescriptor(Guid dcId, DCType dcType, bool isArchived, bool isRead)
		{
			DCId = dcId;
			DCType = dcType;
			IsArchived = isArchived;
			IsRead = isRead;
		}

		public Guid DCId { get; private set; }
		public DCType DCType { get; private set; }
		public bool IsArchived { get; private set; }
		public bool IsRead { get; private set; }
	}
}
