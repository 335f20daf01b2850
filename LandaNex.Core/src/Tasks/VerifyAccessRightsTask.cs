/*
 * Base for tasks that load a DC of type TDC for a DC job and check the account's rights on its
 * organization and main document. When the rights are missing it throws AccessRightsException with
 * the given message; otherwise it returns the DC. Subclasses name the rights to check.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
	public abstract class VerifyAccessRightsTask<TDC> : Task
		where TDC : IDCWithMainDocument, IOrganizationInspectionSubjectsProvider
	{
        protected VerifyAccessRightsTask([NotNull] IDCManager dcManager, [NotNull] IAccessRightsInquirerFactory accessRightsInquirerFactory, [NotNull] string errorMessage)
		{
            this.dcManager = dcManager ?? throw new ArgumentNullException(nameof(dcManager));
		    this.accessRightsInquirerFactory = accessRightsInquirerFactory ?? throw new ArgumentNullException(nameof(accessRightsInquirerFactory));
		    this.errorMessage = errorMessage ?? throw new ArgumentNullException(nameof(errorMessage));
		}

		protected override object DoExecute(IJob job)
		{
			var dcJob = (IDCJob)job;
			var account = dcJob.GetAccount();

			var dc = dcJob.GetDC<TDC>(dcManager);
			if (!HasAccessRights(account, dc))
				throw new AccessRightsException(errorMessage);
			return dc;
		}

        protected bool HasAccessRights(IAccount account, TDC dc)
        {

            // A null DC, or one without an organization or main document, counts as allowed, so
            // nothing is checked.
            if (dc?.Organization == null || dc.MainDocument == null)
                return true;
            // A new inquirer is made for the account on each check.
            return accessRightsInquirerFactory.CreateFor(account).HasAccessRights(account, dc.Organization, dc.MainDocument, RigthsToCheck);
        }

        protected abstract System.Collections.Generic.IEnumerable<AccessRight> RigthsToCheck { get; }

	    protected readonly IAccessRightsInquirerFactory accessRightsInquirerFactory;
		private readonly IDCManager dcManager;
		private readonly string errorMessage;
	}
}
