/*
 * Builds technical information strings that go with saving failures. The methods come in two
 * families: one identified by PackageInfo, the other by LandaNexDocflow, optionally narrowed to a
 * single transaction. Every method also takes the account.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using static TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentContentDecryptor;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions.Converting
{
    public interface IDocflowSavingExceptionTechnicalInformationFactory
    {
        /// <summary>
        /// The PackageInfo variants, one for decryption exceptions and one for any other exception.
        /// </summary>
        [NotNull]
        string CreateForDecryptionException([NotNull] DecryptionException exception, [NotNull] PackageInfo packageInfo, [NotNull] IAccount account);

        [NotNull]
        string CreateForException([NotNull] Exception exception, [NotNull] PackageInfo packageInfo, [NotNull] IAccount account);

        /// <summary>
        /// The 404 variant takes no exception, unlike the 5XX and other-status variants below it.
        /// </summary>
        [NotNull]
        string CreateFor404Exception([NotNull] LandaNexDocflow docflow, [NotNull] IAccount account);

        [NotNull]
        string CreateFor5XXException([NotNull] Exception exception, [NotNull] LandaNexDocflow docflow, [NotNull] IAccount account);

        [NotNull]
        string CreateForXXXException([NotNull] Exception exception, [NotNull] LandaNexDocflow docflow, [NotNull] IAccount account);

        /// <summary>
        /// Transaction-level variants that mirror the PackageInfo pair: one for decryption
        /// exceptions and one for any other exception.
        /// </summary>
        [NotNull]
        string CreateForDecryptionException([NotNull] DecryptionException exception, [NotNull] LandaNexTransaction transaction, [NotNull] LandaNexDocflow docflow, [NotNull] IAccount account);

        [NotNull]
        string CreateForException([NotNull] Exception exception, [NotNull] LandaNexTransaction transaction, [NotNull] LandaNexDocflow docflow, [NotNull] IAccount account);
    }
}
