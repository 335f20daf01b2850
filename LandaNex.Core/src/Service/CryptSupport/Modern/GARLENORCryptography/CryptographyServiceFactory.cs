/*
 * Builds CryptoApi Crypt instances for given crypt parameters, and all of them share the default
 * store list taken at construction. The three public methods return the same kind of object, typed
 * as ICrypt, IStreamCrypt or IRawSignCrypt, so one Crypt class serves all three interfaces.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.Cryptography.CryptoApi;
using TelnoVik.GARLENOR.Cryptography.Utilities;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.GARLENORCryptography
{
	public class CryptographyServiceFactory : ICryptographyServiceFactory
	{
		[RoboContainer.Infection.ContainerConstructor]
		public CryptographyServiceFactory()
			: this(Store.GetDefaultStores())
		{
		}

		/// <summary>
		/// A null or empty store list is rejected here, before any Crypt can be built from it.
		/// </summary>
		private CryptographyServiceFactory([NotNull] DisposableList<Store> stores)
		{
			if (stores == null)
				throw new ArgumentNullException("stores");
			if (stores.Count == 0)
				throw new ArgumentException("Stores are empty", "stores");
			this.stores = stores;
		}

		public ICrypt CreateCryptoApiCryptFor(CryptParameters cryptParameters)
		{
			return CreateCryptoApiCrypt(cryptParameters);
		}

		public IStreamCrypt CreateCryptoApiStreamCryptFor(CryptParameters cryptParameters)
		{
			return CreateCryptoApiCrypt(cryptParameters);
		}

		public IRawSignCrypt CreateCryptoApiRawSignCryptFor(CryptParameters cryptParameters)
		{
			return CreateCryptoApiCrypt(cryptParameters);
		}

		/// <summary>
		/// This is the single place where the parameters are null-checked, and each call creates a
		/// new Crypt.
		/// </summary>
		private Crypt CreateCryptoApiCrypt(CryptParameters cryptParameters)
		{
			if (cryptParameters == null)
				throw new ArgumentNullException("cryptParameters");

			return new Crypt(cryptParameters, stores);
		}

		private readonly DisposableList<Store> stores;
	}
}
