using System;

namespace Reporting.Api.Client
{
	/// <summary>
	/// Представляет контракт для механизма реализации хранения Instance Id
	/// </summary>
	public interface IInstanceIdStorage
	{
		/// <summary>
		/// Load and Save persist the instance id between runs.
		/// </summary>
		Guid Load();
		void Save(Guid instanceId);
	}
}
