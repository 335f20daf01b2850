/*
 * Keeps the instance id in a field, so Save and Load work only within one object's lifetime.
 */
using System;

namespace Reporting.Api.Client
{
	public class InstanceIdStorageStub : IInstanceIdStorage
	{
		private Guid id = Guid.Empty;

		public InstanceIdStorageStub()
		{
		}

		public InstanceIdStorageStub(Guid id)
		{
			this.id = id;
		}

		public Guid Load()
		{
			return id;
		}

		public void Save(Guid instanceId)
		{
			id = instanceId;
		}
	}
}
