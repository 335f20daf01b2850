/*
 * Exposes as a constant the header name that ApplicationIdHttpHeader sends.
 */
using JetBrains.Annotations;

namespace Reporting.Api.Client.Kontur.Api.Models
{
	[PublicAPI]
	public static class HttpRequestMessageExtensions
	{
		public const string AppIdHeader = "X-Kontur-App-Id";
	}
}
