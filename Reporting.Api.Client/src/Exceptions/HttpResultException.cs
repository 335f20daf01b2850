using Reporting.Api.Client.Http;

namespace Reporting.Api.Client.Exceptions
{
	/// <summary>
	/// Thrown when the value of a failed HTTP result is asked for; the message ends with the error.
	/// </summary>
	public class HttpResultException : ReportingApiClientException
	{
		public HttpResultException(string message, HttpResultError error)
			: base($"{message} {error}")
		{
			Error = error;
		}

		public HttpResultError Error { get; }
	}
}
