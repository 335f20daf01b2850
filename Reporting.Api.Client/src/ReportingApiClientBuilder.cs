using System;
using System.Collections.Generic;
using log4net;

using Reporting.Api.Client.Http;
using Reporting.Api.Client.Senders;
using Reporting.Api.Client.Senders.EventFormatters;
using Reporting.Api.Models.ClientModels;
using Reporting.Api.Models.Info;

namespace Reporting.Api.Client
{
	/// <summary>
	/// 	<para>Конструктор API-клиента для библиотек и приложений.</para>
	/// </summary>
	public class ReportingApiClientBuilder
	{
		private IInstanceIdStorage instanceIdStorage;
		private Guid? appId;
		private string version;
		private string userAgent;
		private SessionInfo session;
		private IEventFormatter eventFormatter;
		private UserAgentHttpHeader UserAgentHttpHeader;
		private ApplicationIdHttpHeader ApplicationIdHttpHeader;
		private readonly IApiSender apiSender;
		private readonly ILog log;

		/// <summary>
		/// Both arguments are required; every setter below pushes headers into this sender.
		/// </summary>
		public ReportingApiClientBuilder(IApiSender sender, ILog log)
		{
			apiSender = sender ?? throw new ArgumentNullException("sender");
			this.log = log ?? throw new ArgumentNullException("log");
		}

		/// <summary>
		/// Установление по какому идентификатору вести отсчёт событий, ошибок и сообщений.
		/// </summary>
		/// <param name="applicationId">Идентификатор приложения в Платформе</param>
		public ReportingApiClientBuilder For(Guid applicationId, string version)
		{
			appId = applicationId;
			this.version = version;

			ApplicationIdHttpHeader = new ApplicationIdHttpHeader(applicationId);
			UpdateRequiredHeaders();
			return this;
		}

		/// <summary>
		/// Задание сервиса для объекта хранения идентификатора.
		/// </summary>
		public ReportingApiClientBuilder SetInstanceIdStorage(IInstanceIdStorage storage)
		{
			if (storage == null)
				throw new ArgumentNullException("storage");
			instanceIdStorage = storage;
			return this;
		}

		/// <summary>
		/// Задание описания клиента, который будет использовать библиотеку (например, MSI 0.21.0.142)
		/// </summary>
		public ReportingApiClientBuilder SetUserAgent(string userAgent)
		{
			if (userAgent == null)
				return this;
			this.userAgent = userAgent;
			UserAgentHttpHeader = new UserAgentHttpHeader(userAgent);
			UpdateRequiredHeaders();
			return this;
		}

		/// <summary>
		/// Задание существующей сессии, если это необходимо.
		/// </summary>
		public ReportingApiClientBuilder SetExistingSession(SessionInfo session)
		{
			this.session = session;
			return this;
		}

		/// <summary>
		/// Задание особого ивент-форматтера вместо стандартного
		/// </summary>
		public ReportingApiClientBuilder SetCustomEventFormatter(IEventFormatter eventFormatter)
		{
			this.eventFormatter = eventFormatter;
			return this;
		}

		/// <summary>
		/// Возвращает сконфигурированный клиент для API.
		/// </summary>
		public ReportingApiClient Build()
		{
			return new ReportingApiClient(apiSender, GetInstanceContext(), instanceIdStorage, eventFormatter, log);
		}

		private InstanceContext GetInstanceContext()
		{
			// Checked only here, so setters may be called in any order before Build.
			if (appId == null)
				throw new ArgumentException("Instance and AppId methods should be called before build");

			return new InstanceContext
			{
				AppInstance = new AppInstanceClientInfo
				{
					ApplicationId = appId.Value,
					InstanceId = Guid.Empty,
					Version = version,
				},
				SessionInfo = session ?? new SessionInfo(),
				SystemInfo = null
			};
		}

		/// <summary>
		/// Assigns a lazy iterator: the headers are read on each enumeration, so a later setter
		/// changes what the sender sees even without this call.
		/// </summary>
		private void UpdateRequiredHeaders()
		{
			apiSender.RequiredHeaders = GetRequiredHeaders();
		}

		private IEnumerable<IHttpHeader> GetRequiredHeaders()
		{
			// User agent comes first, then application id; a header that was never set is skipped.
			if (UserAgentHttpHeader != null)
				yield return UserAgentHttpHeader;
			if (ApplicationIdHttpHeader != null)
				yield return ApplicationIdHttpHeader;
		}
	}
}
