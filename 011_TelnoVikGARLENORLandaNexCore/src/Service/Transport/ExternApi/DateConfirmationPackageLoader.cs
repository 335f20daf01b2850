namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi
{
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

        public ExternPackage LoadPackage(Certificate certificate, TDocflow docflow, IExternApiDocflowService docflowService, IExternApiLoadService loadContentService)
		{
			// Only the date confirmation transaction of the docflow is loaded, and only its
			// documents of the docflow's date confirmation type are kept.
			var transaction = GetDateConfirmationTransaction(docflow, docflowService);
			var loader = new ExternPackageLoader(loadContentService, docflowService, documentContentRetriever);
			return loader.LoadPackage(docflow.Type, transaction, certificate, doc => doc.Type == docflow.DateConfirmationDocumentType);
		}
	}
}
