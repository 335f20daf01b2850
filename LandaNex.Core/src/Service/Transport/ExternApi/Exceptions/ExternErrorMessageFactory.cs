/*
 * Builds a user-facing message from an extern API error. The message has three parts: a localized
 * text chosen by the error's URN id, the server's own message, and then the session id when one is
 * present. The id table holds Russian descriptions keyed by exact URN. The server message is kept
 * in brackets after the table text, or used alone when the id is unknown.
 */
using System.Collections.Generic;
using System.Text;
using KE.API.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Exceptions
{
	/// <summary>
	/// The class is stateless apart from the static table, so one instance can be reused for any
	/// number of errors.
	/// </summary>
	public class ExternErrorMessageFactory
	{
		/// <summary>
		/// error must not be null, but its Id, Message and SessionId may each be null or empty.
		/// When all three are empty the result is an empty string, not null.
		/// </summary>
		public string GetMessage([NotNull] IExternError error)
		{
			var result = new StringBuilder();
			
			// The text part is resolved first, so the session line always comes after it.
			var errorMessage = GetErrorMessage(error.Id, error.Message);
			// Nothing is appended when neither the id nor the message produced text, so the result
			// may begin directly with the session line.
			if (!string.IsNullOrEmpty(errorMessage))
				result.Append(errorMessage.AddFinalDot());
			
			// The session id goes on its own line after a newline. When there is no preceding
			// text, the result starts with that newline.
			if (!string.IsNullOrEmpty(error.SessionId))
				result.Append("\nID сессии: " + error.SessionId);

			return result.ToString();
		}

		/// <summary>
		/// Combines the table text with the server message. For example, id
		/// "urn:error:token:expired" with message "exp" gives "Токен устарел (exp)". An unknown id
		/// with "exp" gives "exp", a known id with an empty message gives the table text alone, and
		/// both empty gives null.
		/// </summary>
		private string GetErrorMessage(string errorId, string errorMessage)
		{
			string errorText = null;

			// TryGetValue throws on a null key, so a null or empty id skips the lookup and leaves
			// errorText null.
			if (!string.IsNullOrEmpty(errorId))
			{
				// The lookup uses the whole id with the dictionary's default case-sensitive
				// comparison. An id that is absent from the table, including a deeper sub-code of
				// a listed prefix such as "urn:error:docflow:foo", finds nothing and leaves
				// errorText null, because there is no fallback to the parent URN.
				errorMessagesDictionary.TryGetValue(errorId, out errorText);
			}

			// With no server message, the table text, which may be null, is the whole result.
			if(string.IsNullOrEmpty(errorMessage))
				return errorText;

			// The server message is kept in brackets, so its detail is not lost when a table text
			// replaces the id.
			return string.IsNullOrEmpty(errorText) ? errorMessage : errorText + " (" + errorMessage + ")";
		}

		/// <summary>
		/// A static field shared by every instance and only read by this class. The keys are the
		/// URN ids from the extern API, and the values are the texts shown to the user.
		/// </summary>
		private static readonly Dictionary<string, string> errorMessagesDictionary = new Dictionary<string, string>
		                                                                             	{
		                                                                             		{"urn:error:system", "Системная ошибка"},
		                                                                             		{"urn:error:organization", "Ошибка при работе с организациями"},
		                                                                             		{"urn:error:cu", "Ошибка при определении контролирующего органа"},
		                                                                             		{"urn:error:docflow:content", "Ошибка при работе с содержимым документа"},
		                                                                             		{"urn:error:docflow:content:resolve", "Ошибка при загрузке содержимого документа"},
		                                                                             		{"urn:error:format", "Ошибка в формате входных данных"},
		                                                                             		{"urn:error:format:resolve", "Неподходящий URN"},
		                                                                             		{"urn:error:format:xml", "Ошибка в формате XML"},
		                                                                             		{"urn:error:format:json", "Ошибка в формате Json"},
		                                                                             		{"urn:error:docflow", "Ошибка документооборота"},
		                                                                             		{"urn:error:docflow:document-format", "Неверный формат документа"}, 
		                                                                             		{"urn:error:docflow:validation", "Ошибка валидации документооборота"},
		                                                                             		{"urn:error:token", "Токен отсутствует "},
		                                                                             		{"urn:error:token:expired", "Токен устарел"},
		                                                                             		{"urn:error:token:denied", "UO из токена не совпадает с AUO, требуемой в запросе"},
		                                                                             		{"urn:error:docflow:not-found", "Документооборот не найден"},
		                                                                             		{"urn:error:docflow:content:not-found", "Содержимое документа или подписи не найдено" }, 
		                                                                             		{"urn:error:docflow:already-exists", "Документооборот с таким идентификатором уже существует"},
		                                                                             		{"urn:error:permission", "Ошибка сервиса разрешений"},
		                                                                             		{"urn:error:permission:denied", "Доступ к сервису запрещен"},
		                                                                             		{"urn:error:organization:not-found", "Организация не найдена" }, 
		                                                                             		{"urn:error:organization:locked", "Организация заблокирована"}, 
		                                                                             		{"urn:error:organization:requisites", "Ошибка при определении реквизитов организации"},
		                                                                             		{"urn:error:docflow:validation:not-unique-id", "Не уникальный идентификатор"},
		                                                                             		{"urn:error:docflow:validation:signature-with-no-document", "Подпись без документа"}, 
		                                                                             		{"urn:error:docflow:validation:invalid-document", "Недействительный документ"}, 
		                                                                             		{"urn:error:docflow:validation:invalid-signature-type", "Неверный тип подписи"}, 
		                                                                             		{"urn:error:docflow:validation:not-signed-document", "Неподписанный документ"}, 
		                                                                             		{"urn:error:docflow:validation:invalid-document-attributes", "Недействительный атрибут документа"}, 
		                                                                             		{"urn:error:docflow:validation:not-enought-documents", "Недостаточно документов"}, 
		                                                                             		{"urn:error:docflow:validation:too-many-documents", "Слишком много документов"}, 
		                                                                             		{"urn:error:docflow:validation:transaction-not-allowed", "Транзакция с таким типом запрещена"}, 
		                                                                             		{"urn:error:docflow:validation:transaction-excess", "Транзакция с таким типом уже присутствует в документообороте"}, 
		                                                                             		{"urn:error:docflow:validation:transaction-not-unique-id", "Транзакция с таким идентификатором уже присутствует в документообороте" },
		                                                                             		{"urn:error:auth", "Ошибка аутентификации"},
		                                                                             		{"urn:error:auth:expired", "Сеанс аутентификации устарел"}, 
		                                                                             		{"urn:error:auth:denied", "Доступ запрещен"}, 
		                                                                             		{"urn:error:auth:malformed", "Представлен неверный заголовок аутентификации"},
		                                                                             		{"urn:error:certificate", "Ошибка при работе с сертификатом"},
		                                                                             		{"urn:error:certificate:validation", "Сертификат не прошел проверку"},
		                                                                             		{"urn:error:appllication", "Ошибка идентификации клиента"},
		                                                                             		{"urn:error:application:unknown", "Идентификатор клиента не известен" }, 
		                                                                             		{"urn:error:transaction", "Ошибка при работе с транзакцией"},
		                                                                             		{"urn:error:transaction:not-found", "Транзакция не найдена"},
		                                                                             		{"urn:error:account", "Ошибка при работе с аккаунтом КЭ"},
		                                                                             		{"urn:error:account:denied", "Доступ для указанного AUO запрещен" },
		                                                                             	};
	}
}
