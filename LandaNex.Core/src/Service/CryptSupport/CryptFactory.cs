/*
 * Maps a requested cryptography kind to an ICrypt: a Capicom crypt, a CryptoApi-based
 * UniversalCrypt, or that UniversalCrypt wrapped so that encryption is skipped. The two Create
 * overloads take either a CryptographyType object or a LandaNexCryptographyType enum, and both
 * lead to the same three outcomes. Every CryptoApi crypt built here shares the one store list the
 * factory holds and logs through the "Crypt" logger.
 */
using System;
using System.Windows.Forms;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.Cryptography.CryptoApi;
using TelnoVik.GARLENOR.Cryptography.Utilities;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
	[InstanceIsThreadSafe]
	public class CryptFactory : ICryptFactory
	{
		/// <summary>
		/// The container uses this constructor, which takes its store list from
		/// Store.GetDefaultStores.
		/// </summary>
		[RoboContainer.Infection.ContainerConstructor]
		public CryptFactory()
			: this(Store.GetDefaultStores())
		{
		}

		/// <summary>
		/// This is the only path that sets stores, so CreateCryptoApi never sees a null or empty
		/// list.
		/// </summary>
		private CryptFactory([NotNull] DisposableList<Store> stores)
		{
			if (stores == null)
				throw new ArgumentNullException("stores");
			if (stores.Count == 0)
				throw new ArgumentException("Stores is empty", "stores");
			this.stores = stores;
		}

		public ICrypt Create([NotNull] CryptographyType cryptographyType)
		{
			if (cryptographyType == null)
                throw new ArgumentNullException("cryptographyType");

            // The checks run in order, and a type that matches none of the three falls through to
            // the exception.
            if (CryptographyTypes.Capicom.Equals(cryptographyType))
                return new Cryptography.Capicom.Crypt();
            if (CryptographyTypes.CryptoApiWithNoEncryption.Equals(cryptographyType))
                return new CryptWithNoEncryption(CreateCryptoApi());
            if (CryptographyTypes.CryptoApi.Equals(cryptographyType))
                return CreateCryptoApi();

		    throw new NotSupportedCryptographyTypeException(string.Format("Неподдерживаемый тип криптографии: '{0}'", cryptographyType));
		}

		public ICrypt Create(LandaNexCryptographyType cryptographyType)
		{
            switch (cryptographyType)
            {
                // None still gives a working crypt: signing and verification go to CryptoApi, and
                // only encryption becomes a pass-through.
                case LandaNexCryptographyType.None:
                    return new CryptWithNoEncryption(CreateCryptoApi());
                case LandaNexCryptographyType.Capicom:
                    return new Cryptography.Capicom.Crypt();
                case LandaNexCryptographyType.CryptoApi:
                    return CreateCryptoApi();
            }
            throw new NotSupportedCryptographyTypeException(string.Format("Неподдерживаемый тип криптографии: '{0}'", cryptographyType));
		}

		private ICrypt CreateCryptoApi()
		{
			// The parameters are always CryptoProGost2012. The log callback ignores the
			// certificate and writes only the message at Info level.
			return new UniversalCrypt(CryptParameters.CryptoProGost2012, stores, new LogInformation((string message, Certificate certificate) => logger.Info(message)));
		}

		/// <summary>
		/// This list is shared by every UniversalCrypt that this factory creates.
		/// </summary>
		private readonly DisposableList<Store> stores;

	    private static readonly log4net.ILog logger = log4net.LogManager.GetLogger("Crypt");
	}
}
