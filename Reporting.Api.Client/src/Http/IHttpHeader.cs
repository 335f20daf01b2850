/*
 * Name and value of one header that is sent with HTTP requests.
 */
namespace Reporting.Api.Client.Http
{
	public interface IHttpHeader
	{
		string Name { get; }

		string Value { get; }
	}
}
