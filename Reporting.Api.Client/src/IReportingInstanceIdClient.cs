using System;

namespace Reporting.Api.Client
{
	/// <summary>
	/// Contains method for request unique instanceId.
	/// </summary>
	public interface IReportingInstanceIdClient
	{
		/// <summary>
		/// Create and save new unique instanceId.
		/// </summary>
		/// <exception cref="Exceptions.ReportingApiClientException"></exception>
		Guid CreateInstanceId(Guid appId);
	}
}
