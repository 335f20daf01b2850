/*
 * Lazily gives the shared InstanceContext an instance id. The first call that finds the id unset
 * loads it from storage; if storage has none either, it asks the server for a new id and saves it.
 * Later calls return the same context unchanged.
 */
using System;
using Reporting.Api.Models.ClientModels;

namespace Reporting.Api.Client
{
	public class InstanceContextProvider : IInstanceContextProvider
	{
		private readonly InstanceContext instanceContext;
		private readonly IInstanceIdStorage instanceIdStorage;
		private readonly IReportingInstanceIdClient reportingInstanceIdClient;
		private readonly object instanceContextLockObj = new object();

		public InstanceContextProvider(InstanceContext instanceContext, IInstanceIdStorage instanceIdStorage, 
			IReportingInstanceIdClient reportingInstanceIdClient)
		{
			this.instanceContext = instanceContext;
			this.instanceIdStorage = instanceIdStorage;
			this.reportingInstanceIdClient = reportingInstanceIdClient;
		}

		public InstanceContext GetInstanceContext()
		{
			ValidateInstanceContext();
			// Checked again under the lock so concurrent first callers do not each create and save
			// a different id; the inner check sees an id set by the thread that got the lock
			// first.
			if (instanceContext.AppInstance.InstanceId == Guid.Empty)
			{
				lock (instanceContextLockObj)
				{
					if (instanceContext.AppInstance.InstanceId == Guid.Empty)
						GetOldOrSetNewInstanceId();
				}
			}
			return instanceContext;
		}

		private void GetOldOrSetNewInstanceId()
		{
			instanceContext.AppInstance.InstanceId = instanceIdStorage.Load();
			if (instanceContext.AppInstance.InstanceId == Guid.Empty)
			{
				instanceContext.AppInstance.InstanceId =
					reportingInstanceIdClient.CreateInstanceId(instanceContext.AppInstance.ApplicationId);
				// Saved right after creation so the next Load returns it instead of requesting
				// another id.
				instanceIdStorage.Save(instanceContext.AppInstance.InstanceId);
			}
		}

		private void ValidateInstanceContext()
		{
			if (instanceContext == null || instanceContext.AppInstance.ApplicationId == Guid.Empty)
				throw new ArgumentException("InstanceContext is null or have empty ApplicationId");
		}
	}
}
