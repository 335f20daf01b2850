/*
 * Immutable holder for a server name, a certificate and three identifiers, all set once in the
 * constructor with no validation. The class is marked obsolete in favour of IAccount.
 */
using System;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
	[Obsolete("Выпилить этот класс и интерфейс IServerAccount. Оставить только IAccount")]
	public class ServerAccount : IServerAccount
	{
		public ServerAccount(string serverName, Certificate certificate, Guid portalUserId, Guid abonentId, Guid userId)
		{
			ServerName = serverName;
			Certificate = certificate;
			PortalUserId = portalUserId;
			AbonentId = abonentId;
			UserId = userId;
		}

		public string ServerName { get; }
		public Certificate Certificate { get; }
		public Guid PortalUserId { get; }
		public Guid AbonentId { get; }
		public Guid UserId { get; }
	}
}
