using Reporting.Api.Models.ClientModels;

namespace Reporting.Api.Client.Senders
{
	/// <summary>
	/// Contains method for updating instanceId metadata.
	/// </summary>
	public interface IInstanceIdInformationClient
	{
		/// <summary>
		/// Sends metadata for an instance id that already exists.
		/// </summary>
		void UpdateInstanceIdInfo(InstanceIdInfo info);
	}
}
