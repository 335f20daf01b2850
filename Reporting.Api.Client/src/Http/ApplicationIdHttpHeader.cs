/*
 * HTTP header that carries an application id as 32 hex digits without hyphens.
 */
using System;

namespace Reporting.Api.Client.Http
{
	internal class ApplicationIdHttpHeader : IHttpHeader
	{
		public ApplicationIdHttpHeader(Guid applicationId)
		{
			Value = applicationId.ToString("N");
		}

		public string Name => "X-Kontur-App-Id";

		public string Value { get; }
	}
}
