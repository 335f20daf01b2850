/*
 * Callback signature for reporting a text message tied to a certificate.
 */
namespace TelnoVik.GARLENOR.Cryptography.CryptoApi
{
	public delegate void LogInformation(string message, Certificate certificate);
}
