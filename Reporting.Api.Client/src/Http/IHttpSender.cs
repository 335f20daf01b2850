using System;
using System.Collections.Generic;

namespace Reporting.Api.Client.Http
{
	/// <summary>
	/// Failures come back as an unsuccessful HttpResult; GetValue throws on those.
	/// </summary>
	public interface IHttpSender
	{
		/// <summary>
		/// Отправляет Get-запрос к указанному <paramref name="uri" />
		/// </summary>
		HttpResult<T> Get<T>(Uri uri, IEnumerable<IHttpHeader> requiredHeaders, TimeSpan? timeout = null)
			where T : class;

		/// <summary>
		/// Отправляет Post-запрос к указанному <paramref name="uri" /> с данными <paramref name="requestObject" />
		/// </summary>
		HttpResult<TResponse> Send<TRequest, TResponse>(Uri uri, TRequest requestObject, IEnumerable<IHttpHeader> requiredHeaders, TimeSpan? timeout = null)
			where TResponse : class;
	}
}
