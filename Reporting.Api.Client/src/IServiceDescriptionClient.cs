using System;
using System.Collections.Generic;
using Reporting.Api.Client.Http;
using Reporting.Api.Client.Kontur.Api.Models;

namespace Reporting.Api.Client
{
	/// <summary>
	/// This interface provides access to <see cref="ServiceDescription"/> on remote server
	/// </summary>
	public interface IServiceDescriptionClient
	{
		/// <summary>
		/// Gets remote service description by client uri
		/// </summary>
		ServiceDescription GetDescription(Uri uri, IEnumerable<IHttpHeader> requiredHeaders = null);
	}
}
