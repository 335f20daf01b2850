/*
 * Loads the package of a docflow, keeping only its date confirmation document, after checking that
 * the docflow's date confirmation transaction actually holds one.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi
{
	using System;
	using System.Linq;

	using KE.API.ExternApiService;
	using KE.API.TransportObjects;
	using KE.API.TransportObjects.Docflows;
	using KE.API.TransportObjects.TransportPackage;

	using TelnoVik.GARLENOR.Cryptography;

	public partial class DateConfirmationPackageLoader<TDocflow> : IDateConfirmationPackageLoader<TDocflow>
		where TDocflow : IExternDocflow
	{
		private readonly IExternDocumentContentRetriever documentContentRetriever;

		public DateConfirmationPackageLoader(IExternDocumentContentRetriever documentContentRetriever)
		{
		    this.documentContentRetriever = documentContentRetriever;
		}

        /// <summary>
        /// Each call builds a new ExternPackageLoader from the passed services. The filter keeps
        /// only documents whose type equals the docflow's date confirmation document type, so the
        /// transaction's other documents are left out.
        /// </summary>
        public ExternPackage LoadPackage(Certificate certificate, TDocflow docflow, IExternApiDocflowService docflowService, IExternApiLoadService loadContentService)
		{
			var transaction = GetDateConfirmationTransaction(docflow, docflowService);
			var loader = new ExternPackageLoader(loadContentService, docflowService, documentContentRetriever);
			return loader.LoadPackage(docflow.Type, transaction, certificate, doc => doc.Type == docflow.DateConfirmationDocumentType);
		}

		/// <summary>
		/// The docflow's date confirmation transaction; without a date confirmation document in it
		/// the sending is taken as failed.
		/// </summary>
		private static ExternTransaction GetDateConfirmationTransaction(TDocflow docflow, IExternApiDocflowService docflowService)
		{
			var transaction = docflowService.GetDocflowTransaction(docflow.GetTransationLink(docflow.DateConfirmationTransactionName));
			// All is also true for an empty document list, so a transaction with no documents
			// throws as well; the message carries the docflow GUID.
			if (transaction.Documents.All(d => d.Type != docflow.DateConfirmationDocumentType))
				throw new ApplicationException(string.Format("В случае успешного приема отчета сервер должен выдать подтверждение даты отправки. Идентификатор ДО: {0}.", transaction.Docflow.GuidValue));
			return transaction;
		}
	}
}
