/*
 * Receives an ION request and builds up the DC from it. Instead of going through
 * IDocumentReceiver, it runs the steps itself: the content is fetched, saved as an
 * FnsIonRequestDocument that carries the request parser, and hashed. The DC then gets an
 * organization and inspections through IFnsIonManager, and each signature of the incoming document
 * is received against the saved request. The order matters because hashing and signature receiving
 * both take the saved request, which exists only after the save step. No delivery notification job
 * is queued for a request.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Fns534Ion
{
    public class Fns534IonRequestDocumentReceiver : IKELiteDocumentReceiver
    {
        public Fns534IonRequestDocumentReceiver([NotNull] IDocumentContentReceiver documentContentReceiver,
                                                [NotNull] IDocumentDatabaseSaver documentDatabaseSaver,
                                                [NotNull] IDocumentContentHashManager documentContentHashManager,
                                                [NotNull] IFnsIonRequestParser fnsIonRequestParser,
                                                [NotNull] IFnsIonManager ionManager,
                                                [NotNull] ISignatureReceiver signatureReceiver,
                                                [NotNull] IFnsIonAccountSelectorProvider ionAccountSelectorProvider)
        {
            this.documentContentReceiver = documentContentReceiver ?? throw new ArgumentNullException(nameof(documentContentReceiver));
            this.documentDatabaseSaver = documentDatabaseSaver ?? throw new ArgumentNullException(nameof(documentDatabaseSaver));
            this.documentContentHashManager = documentContentHashManager ?? throw new ArgumentNullException(nameof(documentContentHashManager));
            this.fnsIonRequestParser = fnsIonRequestParser ?? throw new ArgumentNullException(nameof(fnsIonRequestParser));
            this.ionManager = ionManager ?? throw new ArgumentNullException(nameof(ionManager));
            this.signatureReceiver = signatureReceiver ?? throw new ArgumentNullException(nameof(signatureReceiver));
            this.ionAccountSelectorProvider = ionAccountSelectorProvider ?? throw new ArgumentNullException(nameof(ionAccountSelectorProvider));
        }

        public IDocument Receive([NotNull] IAccount account, [NotNull] IDC dc, [NotNull] LandaNexDocflow docflow, [NotNull] LandaNexTransaction transaction, [NotNull] LandaNexDocument landaNexDocument)
        {
            if(account == null) throw new ArgumentNullException(nameof(account));
            if(dc == null) throw new ArgumentNullException(nameof(dc));
            if(docflow == null) throw new ArgumentNullException(nameof(docflow));
            if(transaction == null) throw new ArgumentNullException(nameof(transaction));
            if(landaNexDocument == null) throw new ArgumentNullException(nameof(landaNexDocument));

            var ionDc = dc as IFnsIonDC ?? throw new ArgumentException($"ДО '{dc.DCType}' с идентификатором '{dc.Id}' не является ФНС 534 ИОН", nameof(dc));
            // The content is fetched separately and handed to the saver, which builds the document
            // with the factory below.
            var content = documentContentReceiver.Receive(account, ionDc, landaNexDocument);
            // The factory ignores its ContentType argument. The request parser is given to the
            // document constructor along with the content and the transaction's CreationDate.
            var request = documentDatabaseSaver.Save(ionDc, landaNexDocument, content, (c, type) =>
                                                                                         new FnsIonRequestDocument(ionDc, c, transaction.CreationDate, fnsIonRequestParser));
            // The hash is taken from the saved request, so this call must follow Save.
            documentContentHashManager.SaveHash(request);
            // The organization is assigned before inspections, using the account, the docflow's
            // OrganizationId and the DC's own GetInnKpp value.
            AssignOrganization(account, docflow, ionDc);
            ionManager.AssignInspections(ionDc);
            // Each signature of the incoming document is received separately against the saved
            // request; an empty Signatures collection results in no calls.
            landaNexDocument.Signatures.ForEach(signature => signatureReceiver.Receive(account, ionDc, request, landaNexDocument, signature));
            return request;
        }

        public string DocumentType => Models.Types.DocumentType.Fns534Ion.Request;

        /// <summary>
        /// Builds selector parameters from the DC's GetInnKpp value. It then asks a selector from
        /// the provider for the suitable account, given the docflow's OrganizationId and the
        /// current account, and hands the resulting pair to the manager.
        /// </summary>
        private void AssignOrganization(IAccount account, LandaNexDocflow docflow, IFnsIonDC ionDc)
        {
            var fnsAccountSelectorParams = new FnsAccountSelectorParams(ionDc.GetInnKpp());
            // A selector is requested from the provider with the argument false on every call.
            var accountAndOrganization = ionAccountSelectorProvider.Get(false).GetSuitableAccount(fnsAccountSelectorParams, docflow.OrganizationId, account);
            ionManager.AssignOrganization(ionDc, accountAndOrganization);
        }

        private readonly IDocumentContentReceiver documentContentReceiver;
        private readonly IDocumentDatabaseSaver documentDatabaseSaver;
        private readonly IDocumentContentHashManager documentContentHashManager;
        private readonly IFnsIonRequestParser fnsIonRequestParser;
        private readonly IFnsIonManager ionManager;
        private readonly ISignatureReceiver signatureReceiver;
        private readonly IFnsIonAccountSelectorProvider ionAccountSelectorProvider;
    }
}
