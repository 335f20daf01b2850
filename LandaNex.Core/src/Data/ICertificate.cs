/*
 * Exposes a stored certificate as read-only data (identity, validity window, raw bytes, owner and
 * hash), plus a conversion to the cryptography library's certificate type.
 */
using System;

using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
  /// <summary>
  /// A certificate stored with the account.
  /// </summary>
  public interface ICertificate
  {
    Cryptography.Certificate GetX509Certificate();

    Guid Id { get; }

    string SerialNumber { get; }

    string Thumbprint { get; }

    DateTime ValidFrom { get; }

    DateTime ValidTo { get; }

    byte[] Content { get; }

    string OwnerName { get; }

    byte[] Hash { get; }
  }
}
