using System.Collections.Generic;
using Reporting.Api.Client.Http;

namespace Reporting.Api.Client.Senders
{
	/// <summary>
	/// RequiredHeaders is settable, so headers added here go with every later Send.
	/// </summary>
	public interface IApiSender : IHasApiUri
	{
		IEnumerable<IHttpHeader> RequiredHeaders { get; set; }

		/// <summary>
		/// Отправка реквеста
		/// </summary>
		/// <param name="serviceName">Наименование сервиса</param>
		/// <param name="methodName">Метод указанного сервиса</param>
		/// <param name="data">Тело реквеста</param>
		HttpResult<TResponse> Send<TRequest, TResponse>(string serviceName, string methodName, TRequest data)
			where TRequest : class
			where TResponse : class;
	}
}
