/*
 * Implements the common base for documents held by a circulation: identity, creation time, file
 * name, signatures and lazily resolved content and content type. Content comes in as raw data, a
 * content descriptor or a content accessor, and the constructors funnel into
 * UpdateContentInternal. That step sets the Id and fills derived fields through either a
 * caller-supplied callback or the virtual InitFields. Only after that does the document register
 * itself with its DC, so lookups on the DC see a document whose Id is already set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public abstract class Document : IDocument
    {
        internal static readonly Field IdField = new Field(typeof(Document), "Id");
        public const string _DC = "dc";
        public const string _DCId = "dc.Id";
        public const string _ContentHash = "ContentHash";
        public const string _Signatures = "Signatures";
        /// <summary>
        /// Resolved once from the container when the type is first used, and shared by all
        /// documents.
        /// </summary>
        private static readonly IPrintPossibilityDetector printPossibilityDetector = KEContainer.Instance.Get<IPrintPossibilityDetector>();

        private string filename;
        private ContentType contentType = ContentType.Unknown;
        [CanBeNull]
        private IContentAccessor<Guid, IDocumentContent> documentContentAccessor;

        [NotNull]
        private readonly IList<ISignature> signatures = new List<ISignature>();
        
        private protected Guid id;
        [NotNull]
        private readonly IDC dc;

        private readonly DateTime createTime;

        /// <summary>
        /// When no accessor has been set, one is built from the current Id with no preloaded
        /// content; it is cached after the first read.
        /// </summary>
        [NotNull]
        private protected IContentAccessor<Guid, IDocumentContent> DocumentContentAccessor
        {
            get { return documentContentAccessor ?? (documentContentAccessor = ContentAccessorsFactory.CreateDocumentContentAccessor(Id, null)); }
            set { documentContentAccessor = value; }
        }

        /// <summary>
        /// This path sets the Id and fields from raw data but never assigns an accessor, so content
        /// is later fetched through the lazily built one keyed by the Id.
        /// </summary>
        protected Document([NotNull] IDC dc, Guid id, [NotNull] IDataWithSize data, [CanBeNull] Action<IDocument, IDataWithSize> initFields, DateTime creationTime)
        {
            this.dc = dc;
            createTime = creationTime;
            UpdateContentInternal(id, data, initFields);
            dc.AddDocument(this);
        }

        protected Document([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, [CanBeNull] Action<IDocument, IDataWithSize> initFields, DateTime creationTime)
            : this(dc, CreateDocumentContentAccessor(documentContent), initFields, creationTime)
        {
        }

        protected Document([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime, [CanBeNull] string fileName = null)
            : this(dc, CreateDocumentContentAccessor(documentContent), creationTime, fileName)
        {
        }

        protected Document([NotNull] IDC dc, IContentAccessor<Guid, IDocumentContent> documentContentAccessor, DateTime creationTime, [CanBeNull] string fileName = null)
            : this(dc, documentContentAccessor, null, creationTime, fileName)
        {
        }

        /// <summary>
        /// Both null checks run before any state is set; the DC is registered with last, after the
        /// Id and fields exist.
        /// </summary>
        protected Document([NotNull] IDC dc, [NotNull] IContentAccessor<Guid, IDocumentContent> documentContentAccessor, [CanBeNull] Action<IDocument, IDataWithSize> initFields, DateTime creationTime, [CanBeNull] string filename = null)
        {
            if(documentContentAccessor == null)
                throw new ArgumentNullException("documentContentAccessor");
            if(dc == null)
                throw new ArgumentNullException(_DC);

            this.dc = dc;
            createTime = creationTime;
            this.filename = filename;
            UpdateContentInternal(documentContentAccessor, initFields);
            dc.AddDocument(this);
        }

        [OnlyForNHibernate]
        protected Document()
        {
        }

        public void UpdateContent(IDocumentContent documentContentNew)
        {
            // Replacing content may not change identity; for example, content whose Id differs
            // from this document's Id throws ArgumentException and leaves the old accessor in
            // place.
            if(id != documentContentNew.Id)
                throw new ArgumentException("Не совпадают идентификаторы документа и описателя содержимого");
            UpdateContentInternal(CreateDocumentContentAccessor(documentContentNew), null);
        }

        private void UpdateContentInternal(IContentAccessor<Guid, IDocumentContent> documentContentAccessorNew, [CanBeNull] Action<IDocument, IDataWithSize> initFields)
        {
            DocumentContentAccessor = documentContentAccessorNew;
            // The content is read through the new accessor at once to obtain its Id and data for
            // field initialization.
            IDocumentContent documentContent = documentContentAccessorNew.Get();
            UpdateContentInternal(documentContent.Id, documentContent.GetData(), initFields);
        }

        private void UpdateContentInternal(Guid id, IDataWithSize data, [CanBeNull] Action<IDocument, IDataWithSize> initFields)
        {
            this.id = id;

            // A supplied callback replaces InitFields entirely rather than running alongside it.
            // Since this runs from the base constructor, an InitFields override executes before
            // the derived constructor body, when derived fields are still unassigned.
            if(initFields != null)
                initFields(this, data);
            else
                InitFields(data);
        }

        private static IContentAccessor<Guid, IDocumentContent> CreateDocumentContentAccessor(IDocumentContent documentContent)
        {
            // Builds an accessor preloaded with the given content and keyed by its Id.
            if (documentContent == null)
                throw new ArgumentNullException("documentContent");
            return ContentAccessorsFactory.CreateDocumentContentAccessor(documentContent.Id, documentContent);
        }

        public virtual bool IsInitial => false;

        public virtual bool IsExportable => true;

        public abstract string UserType { get; }

        public ContentType ContentType
        {
            get
            {
                // Unknown marks a value not yet resolved: GetContentType is called on read and the
                // result is cached, and setting Unknown forces it to be resolved again on the next
                // read.
                if(contentType == ContentType.Unknown)
                    contentType = GetContentType();
                return contentType;
            }
            set { contentType = value; }
        }

        public virtual bool IsPrintable => printPossibilityDetector.CanPrint(this, ContentType);

        public virtual IDocument ParentDocument { get; protected set; }

        public virtual string Description
        {
            get { return UserType; }
        }

        public Guid Id => id;

        public IList<ISignature> Signatures => signatures;

        /// <summary>
        /// Searches the owning DC for a printed form whose ParentDocument has this document's Id,
        /// returning the first such form or null.
        /// </summary>
        public IPrintedFormDocument PrintedFormDocument => dc.FindDocuments<IPrintedFormDocument>().FirstOrDefault(x => x.ParentDocument?.Id == id);

        public IDocumentContent GetDocumentContent()
        {
            return DocumentContentAccessor.Get();
        }

        public virtual bool IsVisible => true;

        public DateTime CreateTime => createTime;

        [NotNull]
        public virtual IDC DC => dc;

        [CanBeNull]
        public string FileName => GetSpecificFileName();

        public void SetFileName(string value)
        {
            filename = value;
        }

        public void AddSignature([NotNull] Signature signature)
        {
            if(signature == null)
                throw new ArgumentNullException("signature");
            // Requires the signature to point at this very instance, not just at a document with
            // the same Id.
            if(!ReferenceEquals(signature.Document, this))
                throw new ArgumentException("Подпись содержит ссылку на другой документ");
            // Contains uses the signature's equality; Signature does not override Equals here, so
            // for it the duplicate check is by reference.
            if(signatures.Contains(signature))
                throw new ArgumentException("В документе уже содержится данная подпись");
            signatures.Add(signature);
        }

        protected abstract ContentType GetContentType();

        protected virtual string GetSpecificFileName()
        {
            return filename;
        }

        protected virtual void InitFields([NotNull] IDataWithSize data)
        {
        }
    }
}
