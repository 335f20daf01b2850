/*
 * Sends files to Diadoc as signed attachments of one message from one box to another, and checks
 * that a box exists. The constructor serializes the certificate, takes its thumbprint, builds a
 * DiadocApi over WinApiCrypt, applies the proxy settings and then creates a token cache over that
 * same API object. GetBox and PostMessage both run their API calls through the
 * proxy-authenticating invoker that SetupProxy assigns. PostMessage signs each file with the
 * stored certificate data and authenticates by thumbprint through the cache.
 */
using System;
using System.Collections.Generic;
using System.Net;

using Diadoc.Api;
using Diadoc.Api.Cryptography;
using Diadoc.Api.Proto;
using Diadoc.Api.Proto.Events;

using KE.API.Auth.Proxy;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Exporters
{
	public class DiadocClient : IDiadocClient
	{
		public DiadocClient(Certificate certificate)
		{
			certRawData = certificate.Serialize();

			certThumbprint = certificate.GetThumbprint();

			crypt = new WinApiCrypt();
			// defaultApiUrl is read from the settings at this point and falls back to the public
			// Diadoc address when the setting is null.
			diadocApi = new DiadocApi(apiClientId, defaultApiUrl, crypt);

			// SetupProxy also assigns the invoker used by GetBox and PostMessage, so it has to run
			// before any API call.
			SetupProxy(diadocApi);

			diadocTokensCache = new DiadocTokensCache(diadocApi);
		}

		public Box GetBox(string boxId)
		{
			try
			{
				return invoker.Invoke(() => diadocApi.GetBox(boxId));
			}
			catch (WebException ex)
			{
				// Only an HTTP protocol error with status 404 becomes an ArgumentException naming
				// boxId. Every other WebException, including other status codes and timeouts, is
				// wrapped in an ApplicationException. Exceptions of other types pass through
				// unchanged.
				if (ex.Status == WebExceptionStatus.ProtocolError)
				{
					var response = ex.Response as HttpWebResponse;
					if (response != null)
					{
						if (response.StatusCode == HttpStatusCode.NotFound)
							throw new ArgumentException("Не существует ящик ДиаДок: '" + boxId + "'", "boxId", ex);
					}
				}
				throw new ApplicationException("Ошибка при проверке существования ящика ДиаДок: '" + boxId + "'", ex);
			}
		}

		/// <summary>
		/// All docs go into one message as attachments, each signed on its own, and the message is
		/// posted once. An empty sequence still posts a message, with no attachments.
		/// </summary>
		public void PostMessage(IEnumerable<Core.Data.IFileDocumentProxy> docs, string fromBoxId, string toBoxId)
		{
			var messageToPost = new MessageToPost
								{
									FromBoxId = fromBoxId, 
									ToBoxId = toBoxId
								};

			docs.ForEach(doc => { messageToPost.AddAttachment(CreateAttachment(doc.FileName, doc.Content)); });

			// The cache calls Authenticate only when it has no token stored for this thumbprint.
			var token = diadocTokensCache.GetToken(certThumbprint);

			invoker.Invoke(() => diadocApi.PostMessage(token, messageToPost));
		}

		private void SetupProxy(DiadocApi api)
		{
			var proxySetting = Settings.LandaNexCoreSettingsProvider.Instance.Settings.Proxy;
			var proxySettingAccessor = new ProxySettingAccessor(Settings.LandaNexCoreSettingsProvider.Instance.Settings);
			// The callback handed to the invoker refreshes the proxy credentials and returns the
			// cancel flag from DoCancelOnProxyError.
			invoker = new ProxyAuthenticatedInvoker(new ProxyAuthenticationExceptionDetector(), () => DoCancelOnProxyError(api, proxySettingAccessor));

			api.SetProxyCredentials(proxySettingAccessor.GetProxyCredential());
			switch (proxySetting.Mode)
			{
				case ProxySetting.ProxySettingMode.Own:
					api.DisableSystemProxyUsage();
					// Resolves the proxy URI for the API address from the configured host and
					// port; a null result clears the proxy URI on the API.
					var uri = new WebProxy(proxySetting.Address, proxySetting.Port).GetProxy(new Uri(defaultApiUrl));
					api.SetProxyUri(uri != null ? uri.ToString() : null);
					break;
				case ProxySetting.ProxySettingMode.No:
					api.DisableSystemProxyUsage();
					api.SetProxyUri(null);
					break;
				// This mode leaves any proxy URI as it is and turns on system proxy usage. A mode
				// outside the three cases changes nothing here beyond the credentials set above.
				case ProxySetting.ProxySettingMode.InternetExplorer:
					api.EnableSystemProxyUsage();
					break;
			}
		}

		/// <summary>
		/// Has the accessor update the credentials, applies the resulting credentials to the API
		/// and returns the cancel flag that the accessor reports.
		/// </summary>
		private static bool DoCancelOnProxyError(DiadocApi api, ProxySettingAccessor proxySettingAccessor)
		{
			bool cancelled;
			var credentials = proxySettingAccessor.GetProxyCredential();
			proxySettingAccessor.UpdateCredential(credentials, out cancelled);
			api.SetProxyCredentials(credentials);
			return cancelled;
		}

		/// <summary>
		/// The signature is computed over the whole content array with the serialized certificate,
		/// so each file is held fully in memory.
		/// </summary>
		private NonformalizedAttachment CreateAttachment(string filename, byte[] content)
		{
			return new NonformalizedAttachment
			{
				FileName = filename,
				SignedContent = new SignedContent
				{
					Content = content,
					Signature = crypt.Sign(content, certRawData)
				}
			};
		}

		private readonly DiadocApi diadocApi;
		private readonly WinApiCrypt crypt;
		private readonly DiadocTokensCache diadocTokensCache;

		private readonly byte[] certRawData;
		private readonly string certThumbprint;
		/// <summary>
		/// Static, so every DiadocClient shares it; each constructor replaces it with an invoker
		/// bound to its own API object.
		/// </summary>
		private static ProxyAuthenticatedInvoker invoker;
		private const string apiClientId = "YOUR_DIADOC_API_CLIENT_ID";
		/// <summary>
		/// Evaluated on every access, so a change to the settings affects later reads.
		/// </summary>
		private static string defaultApiUrl => Settings.LandaNexCoreSettingsProvider.Instance.Settings.DiadocApiUrl ?? "https://diadoc-api.kontur.ru";

	}
}
