/*
 * User-Agent header whose value is kept exactly as it was passed in.
 */
namespace Reporting.Api.Client.Http
{
	internal class UserAgentHttpHeader : IHttpHeader
	{
		public UserAgentHttpHeader(string value)
		{
			Value = value;
		}

		public string Name => "User-Agent";

		public string Value { get; }
	}
}
