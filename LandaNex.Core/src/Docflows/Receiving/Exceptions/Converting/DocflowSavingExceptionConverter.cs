/*
 * Turns failures met while receiving and saving docflows into DocflowSavingException objects that
 * carry a user-facing message, an optional additional top message and technical details. Three
 * overloads cover an HTTP failure for a docflow, a failure while processing a transaction of a
 * docflow, and a failure for a package. Each overload picks a branch by status code or exception
 * type, then asks the two injected factories for the matching message and technical text. The
 * original exception becomes the inner exception, except that exceptions already of type
 * DocflowSavingException pass through unchanged.
 */
using System;
using System.Net;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using static TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentContentDecryptor;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions.Converting
{
    public class DocflowSavingExceptionConverter : IDocflowSavingExceptionConverter
    {
        public DocflowSavingExceptionConverter([NotNull] IDocflowSavingExceptionMessageFactory messageFactory,
                                               [NotNull] IDocflowSavingExceptionTechnicalInformationFactory technicalInformationFactory)
        {
            this.messageFactory = messageFactory ?? throw new ArgumentNullException(nameof(messageFactory));
            this.technicalInformationFactory = technicalInformationFactory ?? throw new ArgumentNullException(nameof(technicalInformationFactory));
        }

        /// <summary>
        /// This overload checks no arguments itself: a null docflow or account reaches the
        /// technical-information factory, which throws ArgumentNullException. A null exception does
        /// the same in the 5XX and generic branches.
        /// </summary>
        public DocflowSavingException ToDocflowSavingException(Exception exception, HttpStatusCode? httpStatusCode, LandaNexDocflow docflow, IAccount account)
        {
            // A missing status code, or any code other than 404 and 500 to 599, falls through to
            // the generic branch below.
            if(httpStatusCode.HasValue)
            {
                switch(httpStatusCode.Value)
                {
                // The not-found result gets no additional top message, and its technical text
                // names only the docflow and account. The exception is still kept as the inner
                // exception.
                case HttpStatusCode.NotFound:
                    return new DocflowNotFoundException(messageFactory.CreateFor404Exception(), null, technicalInformationFactory.CreateFor404Exception(docflow, account), exception);
                // Matches the whole 5XX range inclusively: for 503 the cast gives 503, which lies
                // in 500..599, so it gets the server-error message, while 400 does not match and
                // falls through.
                case var value when ((int)value >= 500 && (int)value <= 599):
                    return new DocflowSavingException(messageFactory.CreateFor5XXException(), CreateAdditionalTopMessage(), technicalInformationFactory.CreateFor5XXException(exception, docflow, account), exception);
                }
            }
            return new DocflowSavingException(messageFactory.CreateForXXXException(), CreateAdditionalTopMessage(), technicalInformationFactory.CreateForXXXException(exception, docflow, account), exception);
        }

        public DocflowSavingException ToDocflowSavingException(Exception exception, LandaNexTransaction transaction, LandaNexDocflow docflow, IAccount account)
        {
            if(exception == null)
                throw new ArgumentNullException(nameof(exception));
            if(docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            switch(exception)
            {
            // Converted exceptions, including DocflowNotFoundException which derives from
            // DocflowSavingException, are returned as they are so they are not wrapped a second
            // time.
            case DocflowSavingException savingException:
                return savingException;
            // For a decryption failure, the message lists the missing certificate serial numbers.
            // The technical text names the document that failed instead of giving an exception
            // message.
            case DecryptionException decryptionException:
                return new DocflowSavingException(messageFactory.CreateForDecryptionException(decryptionException), CreateAdditionalTopMessage(), technicalInformationFactory.CreateForDecryptionException(decryptionException, transaction, docflow, account), exception);
            default:
                return new DocflowSavingException(messageFactory.CreateForUnknownException(), CreateAdditionalTopMessage(), technicalInformationFactory.CreateForException(exception, transaction, docflow, account), exception);
            }
        }

        public DocflowSavingException ToDocflowSavingException(Exception exception, PackageInfo packageInfo, IAccount account)
        {
            if(exception == null)
                throw new ArgumentNullException(nameof(exception));
            if(packageInfo == null)
                throw new ArgumentNullException(nameof(packageInfo));
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            switch(exception)
            {
            case DocflowSavingException savingException:
                return savingException;
            case DecryptionException decryptionException:
                // The package overload passes null as the additional top message, so exceptions
                // built here never get the note about saved documents.
                return new DocflowSavingException(messageFactory.CreateForDecryptionException(decryptionException), null, technicalInformationFactory.CreateForDecryptionException(decryptionException, packageInfo, account), exception);
            default:
                return new DocflowSavingException(messageFactory.CreateForUnknownException(), null, technicalInformationFactory.CreateForException(exception, packageInfo, account), exception);
            }
        }

        /// <summary>
        /// The leading newline keeps this note on its own line after the main message. The note
        /// tells the user that documents that could not be received were saved in "Незагруженных
        /// документах".
        /// </summary>
        private string CreateAdditionalTopMessage()
        {
            return Environment.NewLine + "Документы, которые не удалось получить, сохранены в \"Незагруженных документах\".";
        }

        private readonly IDocflowSavingExceptionMessageFactory messageFactory;
        private readonly IDocflowSavingExceptionTechnicalInformationFactory technicalInformationFactory;
    }
}
