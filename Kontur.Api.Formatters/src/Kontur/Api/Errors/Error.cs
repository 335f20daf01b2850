using System.Collections.Generic;
using System.Net;

namespace Kontur.Api.Errors
{
	/// <summary>
	/// An API error as the services send it: its URN, HTTP status, track id, message and any other
	/// properties as text.
	/// </summary>
	public sealed class Error
	{
		/// <summary>
		/// The root of error URNs; services name their errors below it.
		/// </summary>
		public static readonly Urn Namespace = new Urn("urn:error");

		public Error()
		{
		}

		public Error(Urn id, HttpStatusCode statusCode, string message)
		{
			Id = id;
			StatusCode = statusCode;
			Message = message;
		}

		public Urn Id { get; set; }

		public HttpStatusCode StatusCode { get; set; }

		public string TrackId { get; set; }

		public string Message { get; set; }

		public Dictionary<string, string> Properties { get; set; }
	}
}
