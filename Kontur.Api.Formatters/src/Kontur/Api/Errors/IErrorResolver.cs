using System;

namespace Kontur.Api.Errors
{
	/// <summary>
	/// Turns an exception into the API error to report, or null when none is registered for it.
	/// </summary>
	public interface IErrorResolver
	{
		Error Resolve(Exception exception);
	}
}
