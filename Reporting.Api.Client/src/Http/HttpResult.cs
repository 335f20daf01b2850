/*
 * Holds the outcome of an HTTP call: the request URI plus either a value or an error.
 * HttpResult<T> instances can only come from CreateSuccessful or CreateError, so for them Error is
 * null exactly when Success is true. GetValue hands back the value or throws with the error
 * attached, and HttpResultError renders only its non-empty parts.
 */
using System;
using System.Net;
using Reporting.Api.Client.Exceptions;

namespace Reporting.Api.Client.Http
{
	public class HttpResult<T> : HttpResultState
		where T : class
	{
		private HttpResult(T value, Uri uri, bool success, HttpResultError error)
			: base(uri, success, error)
		{
			Value = value;
		}

		public T GetValue()
		{
			if (Success)
				return Value;

			throw new HttpResultException($"Unable to get result from {Uri}", Error);
		}

		public static HttpResult<T> CreateSuccessful(Uri uri, T value)
		{
			return new HttpResult<T>(value, uri, true, null);
		}

		/// <summary>
		/// When the caller gives no status, it defaults to 500.
		/// </summary>
		public static HttpResult<T> CreateError(Uri uri, string code, string message, HttpStatusCode httpStatusCode = HttpStatusCode.InternalServerError)
		{
			return new HttpResult<T>(default(T), uri, false, new HttpResultError(code, message, httpStatusCode));
		}

		public T Value { get; }
	}

	public class HttpResultError
	{
		public HttpResultError(string code, string message, HttpStatusCode httpStatusCode)
		{
			// Nulls become empty strings, so ToString can skip a part by checking for emptiness.
			Code = code ?? string.Empty;
			Message = message ?? string.Empty;
			HttpStatusCode = httpStatusCode;
		}

		private string Code { get; }

		private string Message { get; }

		private HttpStatusCode HttpStatusCode { get; }

		/// <summary>
		/// With code "E1", an empty message and status 404, the result is "[Code: E1;
		/// HttpStatusCode: NotFound]".
		/// </summary>
		public override string ToString()
		{
			var result = new System.Text.StringBuilder();
			result.Append("[");
			if (!string.IsNullOrEmpty(Message))
			{
				result.Append($"{"Message"}: {Message}; ");
			}
			if (!string.IsNullOrEmpty(Code))
			{
				result.Append($"{"Code"}: {Code}; ");
			}
			result.Append($"{"HttpStatusCode"}: {HttpStatusCode}");
			result.Append("]");
			return result.ToString();
		}
	}

	public class HttpResultState
	{
		protected HttpResultState(Uri uri, bool success, HttpResultError error)
		{
			Uri = uri;
			Success = success;
			Error = error;
		}

		public Uri Uri { get; }

		public bool Success { get; }

		public HttpResultError Error { get; }
	}
}
