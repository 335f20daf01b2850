/*
 * Supplies an InstanceContext on demand to callers that need one.
 */
using Reporting.Api.Models.ClientModels;

namespace Reporting.Api.Client
{
	public interface IInstanceContextProvider
	{
		InstanceContext GetInstanceContext();
	}
}
