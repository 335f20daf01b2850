/*
 * Decorates another ICrypt so that signing, signature checks and certificate dialogs go to it
 * unchanged, while encryption and decryption become identity operations. Data therefore travels as
 * plain bytes, while signatures still come from the inner crypt.
 */
using System.Windows.Forms;

using TelnoVik.GARLENOR.Cryptography;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
    [InstanceIsThreadSafe]
    public class CryptWithNoEncryption : ICrypt
    {
        /// <summary>
        /// crypt is stored without a null check, so a null here fails only at the first forwarded
        /// call.
        /// </summary>
        public CryptWithNoEncryption(ICrypt crypt)
        {
            this.crypt = crypt;
        }

        public Certificate[] VerifySignatures(byte[] content, byte[] signatures)
        {
            return crypt.VerifySignatures(content, signatures);
        }

        public byte[] JoinSignatures(params byte[][] signatures)
        {
            return crypt.JoinSignatures(signatures);
        }

        public byte[][] SplitSignatures(byte[] signatures)
        {
            return crypt.SplitSignatures(signatures);
        }

        public Certificate SelectCertificate(IWin32Window parentWindow, string description)
        {
            return crypt.SelectCertificate(parentWindow, description);
        }

        public bool ShowCertificate(IWin32Window parentWindow, string description, Certificate certificate)
        {
            return crypt.ShowCertificate(parentWindow, description, certificate);
        }

        public byte[] SignData(byte[] content, Certificate signerCertificate)
        {
            return crypt.SignData(content, signerCertificate);
        }

        public byte[] GetAttachedSignature(byte[] content, Certificate signerCertificate)
        {
            return crypt.GetAttachedSignature(content, signerCertificate);
        }

        public Certificate[] VerifyAttachedSignature(byte[] content)
        {
            return crypt.VerifyAttachedSignature(content);
        }

        public byte[] GetMessageFromAttachedSign(byte[] content)
        {
            return crypt.GetMessageFromAttachedSign(content);
        }

        /// <summary>
        /// The recipient certificates are ignored. The same array instance comes back, so later
        /// changes to it show in the result.
        /// </summary>
        public byte[] Encrypt(byte[] content, Certificate[] recipientsCertificates)
        {
            return content;
        }

        /// <summary>
        /// recipientCertificate is ignored, so a null certificate, such as the one SubjectDecrypter
        /// passes when a subject has none, still succeeds here.
        /// </summary>
        public byte[] Decrypt(byte[] encryptedContent, Certificate recipientCertificate)
        {
            return encryptedContent;
        }

        private readonly ICrypt crypt;
    }
}
