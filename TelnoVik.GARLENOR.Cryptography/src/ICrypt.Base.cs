/*
 * Byte-array contracts for encryption, detached and attached signatures and message extraction,
 * keyed by Certificate; ICrypt adds joining and splitting signature blobs and Windows Forms
 * dialogs, owned by an IWin32Window, for choosing and showing certificates.
 */
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.Cryptography
{
    public interface IBasicCrypt
	{
		byte[] Encrypt(byte[] content, params Certificate[] recipientsCertificates);
		byte[] Decrypt(byte[] encryptedContent, Certificate recipientCertificate);
		Certificate[] VerifySignatures(byte[] content, byte[] signatures);
		byte[] SignData(byte[] content, Certificate signerCertificate);
		byte[] GetAttachedSignature(byte[] content, Certificate signerCertificate);
		Certificate[] VerifyAttachedSignature(byte[] content);
		byte[] GetMessageFromAttachedSign(byte[] content);
	}

	public interface ICrypt : IBasicCrypt
	{
		byte[] JoinSignatures(params byte[][] signatures);
		byte[][] SplitSignatures(byte[] signatures);
		Certificate SelectCertificate(IWin32Window parentWindow, string description);
		bool ShowCertificate(IWin32Window parentWindow, string description, Certificate certificate);
	}
}
