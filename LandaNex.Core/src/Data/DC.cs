/*
 * Implements the shared base for document circulations: an entity with a Guid identity, read and
 * archive flags, timestamps and a creator, holding the documents and named meta infos attached to
 * it. Documents register themselves through AddDocument, which runs the overridable
 * AddDocumentInternal. Every lookup goes through a single documents accessor, built on first use
 * from the internal list. Subclasses supply the removal, check and send rules, the UI status and
 * the organization that the Account comes from, and DCType is resolved from the runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.DateTimeTools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public abstract class DC : IDC
    {
        /// <summary>
        /// Field descriptors pair DC with a mapped property name, some with its CLR type, for
        /// building queries; the underscore constants repeat several of those names as plain
        /// strings.
        /// </summary>
        public static readonly Type TableType = typeof(DC);
        internal const string _Id = "Id";

        public static readonly Field IdField = new Field(typeof(DC), "Id");
        public static readonly Field IsArchivedField = new Field(typeof(DC), "IsArchived", typeof(bool));
        internal const string _IsArchived = "IsArchived";
        public static readonly Field IsReadField = new Field(typeof(DC), "IsRead", typeof(bool));
        internal const string _IsRead = "IsRead";
        public static readonly Field SendTimeField = new Field(typeof(DC), "SendTime", typeof(DateTime));
        internal const string _SendTime = "SendTime";
        public static readonly Field CreatorIdField = new Field(typeof(DC), "CreatorId");
        private const string _CreateTime = "CreateTime";
        public static readonly Field CreateTimeField = new Field(typeof(DC), "CreateTime");
        private const string _CreatorId = "CreatorId";
        public static readonly Field StatusField = new Field(TableType, "Status", typeof(int));
        public static readonly Field LastChangeDateTimeUTCField = new Field(TableType, "LastChangeDateTimeUTC", typeof(DateTime));

        /// <summary>
        /// Stays null until the first lookup; GetDocumentsAccessor then fills it once and reuses
        /// it.
        /// </summary>
        [CanBeNull]
        private IDocumentsAccessor documentsAccessor;
        private readonly Guid id;
        private readonly DateTime createTime;
        private string creatorId;

        /// <summary>
        /// Filled by AddDocumentInternal and emptied by RemoveDocument; reads go through the
        /// accessor, not this list directly.
        /// </summary>
        private readonly IList<IDocument> documents = new List<IDocument>();
        private readonly IList<IDCMetaInfo> dcMetaInfos = new List<IDCMetaInfo>();

        public abstract bool CanRemove { get; }
        public abstract bool CanCheck { get; }
        public abstract bool CanSend { get; }
        public abstract DCUIStatus UIStatus { get; }

        /// <summary>
        /// New circulations get a fresh Guid and start marked as read; createTime keeps its default
        /// DateTime.MinValue here because only the other constructor assigns it.
        /// </summary>
        protected DC()
        {
            IsRead = true;
            id = Guid.NewGuid();
            LastChangeDateTimeUTC = DateTimeConstant.MinimalDBDateTimeUTC;
        }

        /// <summary>
        /// Used when the identity and creation time are already known, so both are taken as given
        /// rather than generated.
        /// </summary>
        protected DC(Guid id, DateTime createTime)
        {
            IsRead = true;
            this.id = id;
            this.createTime = createTime;
            LastChangeDateTimeUTC = DateTimeConstant.MinimalDBDateTimeUTC;
        }

        public List<ICheckDocument> CheckDocuments => FindDocuments<ICheckDocument>();

        public DateTime CreateTime => createTime;

        public string CheckPassword { get; set; }

        [CanBeNull]
        public DateTime? SendTime { get; set; }

        public virtual IDocument[] GetDocuments()
        {
            return FindDocuments<IDocument>().ToArray();
        }

        public IDocument FindDocument(Guid documentId)
        {
            // List.Find returns null when no document has this Id, so this overload never throws
            // for a missing document.
            return FindDocuments<IDocument>().Find(doc => doc.Id == documentId);
        }

        public IDocument FindDocument(Type documentType)
        {
            // Because of the exact type match in FindDocuments(Type), a document of a derived type
            // is not found when its base type is passed.
            return FindDocuments(documentType).FirstOrDefault();
        }

        public IDocument[] FindDocuments(Type documentType)
        {
            // Compares GetType() for equality, unlike the generic FindDocuments<T>, which is
            // handed to the accessor by interface or class type.
            return FindDocuments<IDocument>().Where(doc => doc.GetType() == documentType).ToArray();
        }

        public IDocument GetDocument(Guid documentId)
        {
            IDocument document = FindDocument(documentId);
            if (document == null)
                throw new DocumentNotFoundException(this, typeof(IDocument), documentId);
            return document;
        }

        public TDocument[] GetDocuments<TDocument>() where TDocument : class, IDocument
        {
            return FindDocuments<TDocument>().ToArray();
        }

        /// <summary>
        /// Returns null when there is no match and throws ApplicationException when there are two
        /// or more; for example, two Confirmation documents make FindDocument&lt;Confirmation&gt;()
        /// throw instead of picking one.
        /// </summary>
        public TDocument FindDocument<TDocument>() where TDocument : class, IDocument
        {
            List<TDocument> documents = FindDocuments<TDocument>();
            if (documents.Count == 0)
                return null;
            if (documents.Count > 1)
                throw new ApplicationException(string.Format("В документообороте \"{0}\" найдено более одного документа типа \"{1}\".", this,
                                                             typeof(TDocument).Name));
            return documents[0];
        }

        public TDocument GetDocument<TDocument>() where TDocument : class, IDocument
        {
            var document = FindDocument<TDocument>();
            if (document == null)
                throw new DocumentNotFoundException(this, typeof(TDocument));
            return document;
        }

        /// <summary>
        /// OrderBy is a stable sort, so among documents with equal CreateTime the one the accessor
        /// lists last wins; returns null when none exist.
        /// </summary>
        public TDocument FindLatestDocument<TDocument>() where TDocument : class, IDocument
        {
            return FindDocumentsTimeOrdered<TDocument>().LastOrDefault();
        }

        /// <summary>
        /// Account is null whenever OrganizationInner is null, and that case throws here.
        /// </summary>
        public IAccount GetAccount()
        {
            if (Account == null)
                throw new ApplicationException(string.Format("Документообороту \"{0}\" не сопоставлен пользователь.", this));
            return Account;
        }

        public DCType DCType
        {
            get
            {
                // The mapping is looked up by the concrete runtime type, so each subclass needs
                // its own entry or this getter throws.
                DCType? dcType = DCTypeConverter.FindDCType(GetType());
                if (dcType == null)
                    throw new ApplicationException("Не удалось определить DCType для типа " + GetType().Name + ".");
                return dcType.Value;
            }
        }

        /// <summary>
        /// By default sending with errors is allowed exactly when plain sending is; subclasses can
        /// loosen or tighten this.
        /// </summary>
        public virtual bool CanSendWithErrors => CanSend;

        public virtual bool CanLoadCheckResult => false;

        public DateTime LastChangeDateTimeUTC { get; set; }

        public bool IsRead { get; set; }

        public bool IsArchived { get; set; }

        /// <summary>
        /// Stored as a string in creatorId; the getter parses it back with new Guid, so the stored
        /// text must be a form that constructor accepts, and null maps to null both ways.
        /// </summary>
        public Guid? CreatorId
        {
            get { return creatorId != null ? new Guid(creatorId) : (Guid?)null; }
            set { creatorId = value == null ? null : value.ToNumericString(); }
        }

        [UsedImplicitly]
        public IBadDCInfo BadDCInfo { get; set; }

        public Guid Id => id;

        public IAccount Account => OrganizationInner?.Account;

        public void AddDocument(IDocument document)
        {
            AddDocumentInternal(document);
        }

        /// <summary>
        /// Removes straight from the list and skips AddDocumentInternal's override point, so
        /// subclasses that track additions there are not told of removals.
        /// </summary>
        public void RemoveDocument(IDocument document)
        {
            documents.Remove(document);
        }

        protected virtual void AddDocumentInternal(IDocument document)
        {
            documents.Add(document);
        }

        [CanBeNull]
        protected abstract IOrganization OrganizationInner { get; }

        public List<TDocument> FindDocuments<TDocument>() where TDocument : class, IDocument
        {
            return GetDocumentsAccessor().FindDocuments<TDocument>();
        }

        /// <summary>
        /// Override point for supplying another accessor; it is called at most once per instance,
        /// the first time any lookup runs.
        /// </summary>
        protected virtual IDocumentsAccessor CreateDocumentsAccessor(IList<IDocument> documents)
        {
            return new DocumentsAccessor(documents);
        }

        [NotNull]
        private IDocumentsAccessor GetDocumentsAccessor()
        {
            return documentsAccessor = documentsAccessor ?? CreateDocumentsAccessor(documents);
        }

        public void AddMetaInfo(IDCMetaInfo metaInfo)
        {
            dcMetaInfos.Add(metaInfo);
        }

        public void RemoveMetaInfo(IDCMetaInfo metaInfo)
        {
            dcMetaInfos.Remove(metaInfo);
        }

        public IDCMetaInfo FindMetaInfo(string metaName)
        {
            // The first meta info whose Name matches via EqualsIgnoreCase is returned; if several
            // share a name, later ones are never found here.
            return dcMetaInfos.FirstOrDefault(meta => meta.Name.EqualsIgnoreCase(metaName));
        }

        [NotNull]
        public List<TDocument> FindDocumentsTimeOrdered<TDocument>() where TDocument : class, IDocument
        {
            // Sorts ascending by CreateTime, so index 0 is the oldest document.
            return GetDocumentsAccessor().FindDocuments<TDocument>().OrderBy(document => document.CreateTime).ToList();
        }

        public override string ToString()
        {
            return "Type: " + GetType().Name + ", Id: " + Id.ToNumericString();
        }
    }
}
