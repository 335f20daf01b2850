/*
 * Wraps any failure to load a service description and keeps it as the inner exception.
 */
using System;

namespace Reporting.Api.Client.Exceptions {
	public class ServiceDescriptionException : ReportingApiClientException {
		public ServiceDescriptionException(Exception innerException)
			: base("Unable to load ServiceDescription", innerException) { }
	}
}
