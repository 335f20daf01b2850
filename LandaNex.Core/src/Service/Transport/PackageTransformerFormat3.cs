/*
 * Converts packages to and from the Format3 byte form. Serialize compresses the package and
 * encrypts its content with a crypt of the package's own cryptography type. It then serializes
 * using a no-encryption crypt for the outer layer and signing. Deserialize reverses these steps
 * with the caller's certificate from the subject details cache and decompresses last. It also
 * writes that certificate into the shared cache for the package's recipients.
 */
using System;

using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
	public class PackageTransformerFormat3 : IPackageTransformerFormat3
	{
		/// <summary>
		/// Neither dependency is null-checked.
		/// </summary>
		public PackageTransformerFormat3(ICryptServiceOld cryptService, ISubjectDetailsCacheService subjectDetailsCacheService)
		{
			this.cryptService = cryptService;
			this.subjectDetailsCacheService = subjectDetailsCacheService;
		}

		public byte[] Serialize(Package package)
		{
			// Compression runs before encryption, so Deserialize, which decompresses last,
			// restores the original content.
			Package compressedPackage = CompressionTransformer.Create_Format3().Compress(package);
			CryptographyType irrelevantCryptType = CryptographyTypes.CryptoApiWithNoEncryption;
			ICrypt irrelevantCrypt = cryptService.CreateCrypt(irrelevantCryptType); //Просто ICrypt без сертификатов больше не создаётся =(

			var irrelevantEncrypter = new SubjectEncrypter(irrelevantCrypt, subjectDetailsCacheService);

			var encryptionTransformer = EncryptionTransformer.Create_Format3(irrelevantEncrypter);
			// The check reads the original package, not the compressed copy. Only a report
			// transaction in the report circulation with Capicom cryptography sets
			// EncryptCloseDocumentsToImmediateRecipient.
			if(package.DCType == DCTypes.Report.Name && package.TransactionType == MNSReportDC.TransactionTypes.Report.Name && package.CryptographyType == CryptographyTypes.Capicom.Name)
			{
				encryptionTransformer.EncryptCloseDocumentsToImmediateRecipient = true;
			}
			// The transformer holds the no-encryption encrypter, while the encrypter passed here
			// uses the package's own cryptography type.
			var encryptedPackage = encryptionTransformer.Encrypt(compressedPackage, new SubjectEncrypter(cryptService.CreateCrypt(CryptographyTypes.GetCryptographyType(package.CryptographyType)), subjectDetailsCacheService)); //Шифрование сообщения содержимым пакета

			var serializer = new PackageSerializer_Format3(new SubjectEncrypter(irrelevantCrypt, subjectDetailsCacheService), new SubjectSigner(irrelevantCrypt, subjectDetailsCacheService)); //Шифрование удвоенного основного ключа и шифрование тела сообщения основным ключом. Подпись сообщения

			SerializedPackage serializedPackage = serializer.Serialize(encryptedPackage);

			return serializedPackage.Content.TailToArray();
		}

		public Package Deserialize(byte[] data, Subject self)
		{
			//В случае десериализации с расшифровкой, создавать тоже irrelevantCrypt-ы
			CryptographyType irrelevantCryptType = CryptographyTypes.CryptoApiWithNoEncryption;

			// The caller's own certificate is used for the outer layer and, further down, for both
			// recipients in the cache.
			Certificate irrelevantRecipientCertificate = subjectDetailsCacheService.GetCertificate(self);
			ICrypt irrelevantCrypt = cryptService.CreateCrypt(irrelevantCryptType); //Просто ICrypt без сертификатов больше не создаётся =(

			PackageDeserializer_Format3 deserializer = new PackageDeserializer_Format3(new Decrypter(irrelevantCrypt, irrelevantRecipientCertificate), new SignatureVerifier(irrelevantCrypt));
			var packages = deserializer.Deserialize(data.AsMemoryStream());
			// Exactly one package is accepted; zero or several raise an exception that reports the
			// count.
			if(packages.Length != 1)
				throw new Exception(string.Format("Неверное количество документов в пакете: {0}. Должен быть один", packages.Length));
			var encryptedPackage = packages[0].Package;

			// The inner content is decrypted with a crypt of the type recorded in the received
			// package, not with the no-encryption type.
			ICrypt packegeDataCrypt = cryptService.CreateCrypt(CryptographyTypes.GetCryptographyType(encryptedPackage.CryptographyType));
			var decryptionTransformer = DecryptionTransformer.Create_Format3(new SubjectDecrypter(irrelevantCrypt, subjectDetailsCacheService)); //Дешифрование пакета данных с помощью основного ключа
			// Both recipients get the caller's certificate in the shared cache before Decrypt
			// runs; its subject decrypters were built on that same cache.
			subjectDetailsCacheService.SetCertificate(encryptedPackage.ImmediateRecipient, irrelevantRecipientCertificate);
			subjectDetailsCacheService.SetCertificate(encryptedPackage.FinalRecipient, irrelevantRecipientCertificate);
			var package = decryptionTransformer.Decrypt(encryptedPackage, new SubjectDecrypter(packegeDataCrypt, subjectDetailsCacheService)); //Дешифрование основного ключа с помощью личного сертификата получателя
			var transformer = CompressionTransformer.Create_Format3();
			return transformer.Decompress(package);
		}

		private readonly ICryptServiceOld cryptService;
		private readonly ISubjectDetailsCacheService subjectDetailsCacheService;
	}
}
