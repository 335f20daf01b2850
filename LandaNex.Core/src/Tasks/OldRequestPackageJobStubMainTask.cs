/*
 * For an OldRequestPackageJobStub, removes the bad-DC record of its DC if one exists. Any other
 * job, or a DC with no record, is left alone, and the result is always null.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
	public class OldRequestPackageJobStubMainTask : Task
	{
		public OldRequestPackageJobStubMainTask([NotNull] IBadDCCore badDcCore)
		{
			this.badDcCore = badDcCore ?? throw new ArgumentNullException(nameof(badDcCore));
		}

		protected override object DoExecute(IJob job)
		{
			var stubJob = job as OldRequestPackageJobStub;
			if (stubJob == null)
				return null;

			var badDcInfo = badDcCore.FindByDCid(stubJob.DCId);
			if (badDcInfo != null)
				badDcCore.Remove(badDcInfo.Id);
			return null;
		}

		private readonly IBadDCCore badDcCore;
	}
}
