/*
 * Builds the multi-line technical description attached to a DocflowSavingException. Each public
 * method checks its arguments and wraps the source objects into small private data holders. It
 * then passes them to a single formatter, leaving out the parts a given failure has no data for.
 * Two sources are supported, a package described by PackageInfo and a transaction plus docflow.
 * Both are reduced to the same docflow, transaction and document fields, so the output has the
 * same layout whichever source was used, and the account always supplies the final user line.
 */
using System;
using System.Text;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using static TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentContentDecryptor;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions.Converting
{
    public class DocflowSavingExceptionTechnicalInformationFactory : IDocflowSavingExceptionTechnicalInformationFactory
    {
        public string CreateForDecryptionException(DecryptionException exception, PackageInfo packageInfo, IAccount account)
        {
            if(exception == null)
                throw new ArgumentNullException(nameof(exception));
            if(packageInfo == null)
                throw new ArgumentNullException(nameof(packageInfo));
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            // Decryption failures report the failing document rather than an exception message,
            // and both the docflow and transaction data come from the same package.
            return CreateTechnicalInformation(null, new DocumentData(exception.Document), new TransactionData(packageInfo), new DocflowData(packageInfo), account);
        }

        public string CreateForException(Exception exception, PackageInfo packageInfo, IAccount account)
        {
            if(exception == null)
                throw new ArgumentNullException(nameof(exception));
            if(packageInfo == null)
                throw new ArgumentNullException(nameof(packageInfo));
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            // Generic failures report the exception message together with transaction and docflow
            // data, but no document line.
            return CreateTechnicalInformation(exception.Message, null, new TransactionData(packageInfo), new DocflowData(packageInfo), account);
        }

        public string CreateFor404Exception(LandaNexDocflow docflow, IAccount account)
        {
            if(docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            // No text, document or transaction is given, so a 404 yields just the docflow,
            // organization and user lines.
            return CreateTechnicalInformation(null, null, null, new DocflowData(docflow), account);
        }

        public string CreateFor5XXException(Exception exception, LandaNexDocflow docflow, IAccount account)
        {
            if(exception == null)
                throw new ArgumentNullException(nameof(exception));
            if(docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            return CreateTechnicalInformation(exception.Message, null, null, new DocflowData(docflow), account);
        }

        /// <summary>
        /// Produces the same text as CreateFor5XXException: the exception message, then the
        /// docflow, organization and user lines. Only the converter's choice of user message tells
        /// them apart.
        /// </summary>
        public string CreateForXXXException(Exception exception, LandaNexDocflow docflow, IAccount account)
        {
            if(exception == null)
                throw new ArgumentNullException(nameof(exception));
            if(docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            return CreateTechnicalInformation(exception.Message, null, null, new DocflowData(docflow), account);
        }

        public string CreateForDecryptionException(DecryptionException exception, LandaNexTransaction transaction, LandaNexDocflow docflow, IAccount account)
        {
            if(exception == null)
                throw new ArgumentNullException(nameof(exception));
            if(transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            if(docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            // Same layout as the package version of this method, but the transaction id and type
            // come from the transaction object.
            return CreateTechnicalInformation(null, new DocumentData(exception.Document), new TransactionData(transaction), new DocflowData(docflow), account);
        }

        public string CreateForException(Exception exception, LandaNexTransaction transaction, LandaNexDocflow docflow, IAccount account)
        {
            if(exception == null)
                throw new ArgumentNullException(nameof(exception));
            if(transaction == null)
                throw new ArgumentNullException(nameof(transaction));
            if(docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            return CreateTechnicalInformation(exception.Message, null, new TransactionData(transaction), new DocflowData(docflow), account);
        }

        /// <summary>
        /// Appends lines in a fixed order and skips the optional parts passed as null. The docflow
        /// and account are used without a check, so every caller must supply them. For example, a
        /// 5XX failure whose message is "timeout" yields four lines: the message, the ДО line with
        /// docflow type and id, the organization line, and the user line from GetAccountKey.
        /// </summary>
        private static string CreateTechnicalInformation(string text, DocumentData document, TransactionData transaction, DocflowData docflow, IAccount account)
        {
            var result = new StringBuilder();
            if(text != null)
                result.AppendLine(text);
            if(document != null)
                result.AppendLine($"Документ '{document.Type}' с идентификатором '{document.Id}' и типом шифрования '{document.EncryptionType}'.");
            if(transaction != null)
                result.AppendLine($"Транзакция '{transaction.Type}' с идентификатором '{transaction.Id}'.");
            result.AppendLine($"ДО '{docflow.Type}' с идентификатором '{docflow.Id}'.");
            // OrganizationId is nullable, and a null value prints as empty quotes.
            result.AppendLine($"Организация '{docflow.OrganizationId}'.");
            result.AppendLine($"Пользователь '{account.GetAccountKey()}'.");
            return result.ToString();
        }

        private class DocflowData
        {
            /// <summary>
            /// From a package, the docflow id is DCId and its type is the DCType value turned into
            /// text with ToString.
            /// </summary>
            public DocflowData(PackageInfo packageInfo)
            {
                OrganizationId = packageInfo.OrganizationId;
                Id = packageInfo.DCId;
                Type = packageInfo.DCType.ToString();
            }

            public DocflowData(LandaNexDocflow docflow)
            {
                OrganizationId = docflow.OrganizationId;
                Id = docflow.Id;
                Type = docflow.Type;
            }

            public Guid? OrganizationId { get; }
            public Guid Id { get; }
            public string Type { get; }
        }

        private class TransactionData
        {
            /// <summary>
            /// From a package, the transaction id is the package id and its type is the transaction
            /// name.
            /// </summary>
            public TransactionData(PackageInfo packageInfo)
            {
                Id = packageInfo.PackageId;
                Type = packageInfo.TransactionName;
            }

            public TransactionData(LandaNexTransaction transaction)
            {
                Id = transaction.Id;
                Type = transaction.Type;
            }

            public Guid Id { get; }
            public string Type { get; }
        }

        /// <summary>
        /// Copies the id, type and encryption type of the document that a decryption failure refers
        /// to.
        /// </summary>
        private class DocumentData
        {
            public DocumentData(LandaNexDocument document)
            {
                Id = document.Id;
                Type = document.Type;
                EncryptionType = document.EncryptionType;
            }

            public Guid Id { get; }
            public string Type { get; }
            public string EncryptionType { get; }
        }
    }
}
