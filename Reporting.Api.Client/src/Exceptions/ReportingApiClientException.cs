using System;

namespace Reporting.Api.Client.Exceptions
{
	/// <summary>
	/// Base of the errors the reporting client throws.
	/// </summary>
	public class ReportingApiClientException : Exception
	{
		public ReportingApiClientException(string message)
			: base(message)
		{
		}

		public ReportingApiClientException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
