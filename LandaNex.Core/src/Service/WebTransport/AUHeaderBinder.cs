/*
 * Adds a user and abonent identification header to a web request. The value is the user id, "@",
 * then the abonent id, both as numeric strings.
 */
using System;
using System.Net;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport
{
	public class AUHeaderBinder : IAUHeaderBinder
	{
		public void SetAUHeader(WebRequest request, Guid abonentId, Guid userId)
		{
			if(HeaderNeedsToBeSetted(abonentId, userId))
			{
				request.Headers.Set(ExternApiHeaderUA, userId.ToNumericString() + "@" + abonentId.ToNumericString());
			}
		}

		private static bool HeaderNeedsToBeSetted(Guid abonentId, Guid userId)
		{
			// The header is skipped only when both ids are empty. If just one is empty, the header
			// is still sent, with that id's numeric string in its place.
			return abonentId != Guid.Empty || userId != Guid.Empty;
		}

		private const string ExternApiHeaderUA = "X-Kontur-Extern-UA";
	}
}
