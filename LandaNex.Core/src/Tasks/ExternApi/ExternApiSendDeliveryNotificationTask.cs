/*
 * Sends a signed delivery notification back to the Extern API for a transaction received in a
 * document circulation. The job supplies the DC, the notification document and a "transactionId"
 * parameter. The received transaction is looked up by AUO, DC id and that id, and its first
 * generate-transaction link leads to a template transaction. A new transaction is built from the
 * template and carries the signed notification as its only document. After sending, the sent
 * transaction id is registered as a received package, so its status is not polled later.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using KE.API;
using KE.API.ExternApiService;
using KE.API.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools;


namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi
{
	/// <summary>
	/// TDC fixes both the docflow type and the certificate provider used for signing; jobs handed
	/// to this task must implement ISendDeliveryNotificationJob&lt;TDC&gt;, otherwise the casts
	/// throw InvalidCastException.
	/// </summary>
	public class ExternApiSendDeliveryNotificationTask<TDC> : Task
		where TDC : IDC
	{
		private readonly IJobManager jobManager;
		private readonly IWebTransportFactory webTransportFactory;
		private readonly IDCManager dcManager;
		private readonly IDocumentSigner documentSigner;
		private readonly ICryptServiceOld cryptService;
		private readonly IReceivedPackageManager receivedPackageManager;
		private readonly IAUOFromDCExtractor auoExtractor;
		private readonly ISignCertificateProvider<TDC> signCertificateProvider;
		private readonly ExternDocFlowEnum docflowType;

		public ExternApiSendDeliveryNotificationTask(
			IJobManager jobManager,
			IWebTransportFactory webTransportFactory,
			IDCManager dcManager,
			IDocumentSigner documentSigner,
			ICryptServiceOld cryptService,
			IReceivedPackageManager receivedPackageManager,
			IAUOFromDCExtractor auoExtractor,
			ISignCertificateProvider<TDC> signCertificateProvider,
			IExternDocflowEnumDetector docflowEnumDetector)
		{
			this.jobManager = jobManager;
			this.webTransportFactory = webTransportFactory;
			this.dcManager = dcManager;
			this.documentSigner = documentSigner;
			this.cryptService = cryptService;
			this.receivedPackageManager = receivedPackageManager;
			this.auoExtractor = auoExtractor;
			this.signCertificateProvider = signCertificateProvider;

			// The docflow type is resolved once per task instance from TDC, and the detector
			// itself is not kept.
			this.docflowType = docflowEnumDetector.GetDocflowEnumFor(typeof(TDC));
		}

		/// <summary>
		/// Returns false when the base check fails; otherwise returns true only while the job can
		/// still find a delivery notification for its DocumentId in the DC.
		/// </summary>
		public override bool IsActual(IJob job)
		{
			if(!base.IsActual(job))
				return false;
			var sendDeliveryNotificationJob = (ISendDeliveryNotificationJob<TDC>)job;
			var dc = sendDeliveryNotificationJob.GetDC<TDC>(dcManager);
			return sendDeliveryNotificationJob.FindDeliveryNotification(dc, sendDeliveryNotificationJob.DocumentId) != null;
		}

		protected override object DoExecute(IJob job)
		{
			var account = job.GetAccount();
			var myJob = (ISendDeliveryNotificationJob<TDC>)job;
			var transactionIdJobParam = jobManager.GetJobParam(job.Id, "transactionId");
			// The parameter value must parse as a GUID, otherwise the Guid constructor throws
			// FormatException.
			var transactionId = new Guid(transactionIdJobParam.Value);
			var externApiService = webTransportFactory.CreateExternApiService(account);
			var dc = myJob.GetDC<TDC>(dcManager);
			var docflowService = externApiService.GetDocflowService(docflowType);
			var tranactionAndAuo = GetTranscationAndAUO(dc, transactionId, docflowService);
			var auo = tranactionAndAuo.AUO;
			// Only the first generate link is followed; any others are ignored.
			var linkForGenerateTransaction = tranactionAndAuo.Transaction.GetGenerateTransactionLinks().FirstOrDefault();

			// Without a generate link nothing is signed or sent, and the DC is returned unchanged.
			if(linkForGenerateTransaction == null)
				return dc;

			var deliveryNotification = myJob.FindDeliveryNotification(dc, myJob.DocumentId);
			// This linked transaction serves only as a template: its single document supplies the
			// document type and content type for the reply.
			var receivedTranscation = docflowService.GetDocflowTransaction(linkForGenerateTransaction);
			// Signs the notification with CryptoApi as an organization signature, using the
			// certificate chosen by the TDC-specific provider for this account and DC.
			var signature = documentSigner.GetSignatureForDocument(LandaNexCryptographyType.CryptoApi, deliveryNotification, signCertificateProvider.GetCertificate(account, dc), Format4Constants.SignatureTypes.Organization);
			var transaction = CreateDeliveryNotificationTransaction(auo, dc, receivedTranscation, deliveryNotification, signature);

			var sendedTransaction = docflowService.SendTransaction(auo, dc.Id, transaction);

			if(myJob.ShouldUpdateLastChangeDate())
				dcManager.UpdateLastChangeDateTimeUTC(dc, sendedTransaction.Date ?? DateTime.UtcNow);

			// сразу добавляем, чтобы не делать запрос статуса транзакции
			// такое поведение считаю нормальным, т.к. по протоколу обмена
			// отправка подтверждения доставки == доставка транзакции 
			receivedPackageManager.Add(sendedTransaction.Id.GuidValue, dc);
			return dc;
		}

		/// <summary>
		/// Virtual so derived tasks can change how the transaction is located. By default the AUO
		/// is extracted from the DC and the transaction is fetched by AUO, DC id and the job's
		/// transaction id.
		/// </summary>
		protected virtual TransactionAndAUO GetTranscationAndAUO(TDC dc, Guid transactionId, IExternApiDocflowService docflowService)
		{
			var auo = auoExtractor.GetAuo(dc);
			return new TransactionAndAUO(docflowService.GetDocflowTransaction(auo, dc.Id, transactionId), auo);
		}

		/// <summary>
		/// Builds the outgoing transaction with a fresh random id, the template's type, the
		/// abonent, user and organization from the AUO, the current UTC date and the DC id as
		/// docflow, holding exactly one document.
		/// </summary>
		private ExternTransaction CreateDeliveryNotificationTransaction(
			AUO auo, 
			TDC dc,
			ExternTransaction transaction,
			IDeliveryNotificationDocument deliveryNotification,
			ISignature signature
			)
		{
			var deliveryNotificationDocumentId = deliveryNotification.Id;
			var requestId = Guid.NewGuid();
			var deliveryNotificationData = deliveryNotification.GetDocumentContent().GetData();
			var deliveryNotificationFileName = deliveryNotification.FileName;
			// Single throws InvalidOperationException if the template transaction has zero
			// documents or more than one.
			var transactionDocumentTemplate = transaction.Documents.Single();

			var deliveryNotificationDocument = CreateExternDeliveryNotificationDocument(
								  deliveryNotificationDocumentId,
								  deliveryNotificationData,
								  deliveryNotificationFileName,
								  signature,
								  transactionDocumentTemplate
								  );

			var externTransaction = new ExternTransaction
			{
				Id = new ExternUuid(requestId),
				Type = transaction.Type,

				Abonent = new ExternUuidInAttribute(auo.Abonent),
				User = new ExternUuidInAttribute(auo.User),
				Organization = new ExternUuidInAttribute(auo.Org),
				Date = DateTime.UtcNow,
				Docflow = new ExternUuidInAttribute(dc.Id),

				Documents = new List<ExternDocument> { deliveryNotificationDocument },
			};
			return externTransaction;
		}

		/// <summary>
		/// Wraps the notification data as PKZip-compressed, unencrypted content and attaches one
		/// Subject-type signature built from the signer's id and content.
		/// </summary>
		private ExternDocument CreateExternDeliveryNotificationDocument(
			Guid documentId,
			IDataWithSize documentData,
			string documentFilename,
			ISignature signature,
			ExternDocument deliveryNotificationDocumentTemplate)

		{
			var packer = new ExternDocumentContentPacker(cryptService);
			var deliveryNotificationExtternDocumentContent = packer.GetExternDocumentContent(documentData, ExternCompressionEnum.PKZip, ExternEncryptionEnum.None, null);
			// The content type produced by the packer is replaced with the template's content
			// type, so the reply matches what the linked transaction expects.
			deliveryNotificationExtternDocumentContent.ContentType = deliveryNotificationDocumentTemplate.Content.ContentType;
			return new ExternDocument
			{
				Id = new ExternUuid(documentId),
				Type = deliveryNotificationDocumentTemplate.Type,
				Filename = documentFilename,
				Content = deliveryNotificationExtternDocumentContent,
				Signatures = new List<ExternSignature>
				{
					new ExternSignature
					{
						Id = new ExternUuid(signature.Id),
						Data = signature.Content,
						SignerType = ExternSignerEnum.Subject,
					}
				},
			};
		}

		/// <summary>
		/// Gives the tuple's Item1 and Item2 readable names: the found transaction and the AUO used
		/// to fetch it.
		/// </summary>
		protected class TransactionAndAUO : LandaNexTuple<ExternTransaction, AUO>
		{
			public TransactionAndAUO(ExternTransaction transaction, AUO auo)
				: base(transaction, auo)
			{}

			public ExternTransaction Transaction
			{
				get { return Item1; }
			}

			public AUO AUO
			{
				get { return Item2; }
			}
		}
	}
}
