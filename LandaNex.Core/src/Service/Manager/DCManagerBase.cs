/*
 * Manages document circulations (DC entities) and their documents, reading and writing through an
 * NHibernate service while the binary contents live in a separate content manager. Single-entity
 * changes set a property on the object and save it. Bulk flag changes and id lookups are split
 * into groups by nested GroupProcessor subclasses, and each group becomes one IN-list query.
 * Adding a document first creates its content, then builds the document through a caller delegate,
 * and finally saves the document, its content info and the owning DC. Some fields are written
 * directly with UpdateQuery statements against the DC table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using log4net;
using NHibernate;
using NHibernate.Loader.Custom;
using NHibernate.Type;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH.Events;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    /// <summary>
    /// hibernateService is protected so derived managers can run their own queries.
    /// UpdateDocumentContent, UpdateDocumentContentInternal and ReassignOrganizationIfNeeded are
    /// virtual extension points.
    /// </summary>
    public class DCManagerBase : IDCManager
    {
        /// <summary>
        /// Both dependencies are required: a null argument throws ArgumentNullException at
        /// construction rather than failing on first use.
        /// </summary>
        public DCManagerBase([NotNull] INHibernateService hibernateService, [NotNull] IDocumentContentManager documentContentManager)
        {
            this.hibernateService = hibernateService ?? throw new ArgumentNullException("hibernateService");
            this.documentContentManager = documentContentManager ?? throw new ArgumentNullException("documentContentManager");
        }

        /// <summary>
        /// Adapts an id list to GroupProcessor. The base class is built with the item count and
        /// reads ids through GetItem. Each group it forms goes to ProcessGroup, which forwards it
        /// to the delegate together with the fixed flag value and the shared descriptor list.
        /// </summary>
        private sealed class DCChangeBoolFieldGroupProcessor : GroupProcessor<Guid>
        {
            public DCChangeBoolFieldGroupProcessor([NotNull] IList<Guid> dcIds, bool value, [NotNull] Action<List<Guid>, bool, List<EventDCDescriptor>> processor, List<EventDCDescriptor> allDescriptors) : base(dcIds.Count)
            {
                this.dcIds = dcIds;
                this.value = value;
                this.processor = processor;
                this.allDescriptors = allDescriptors;
            }

            protected override Guid GetItem(int index)
            {
                return dcIds[index];
            }

            protected override void ProcessGroup(List<Guid> items)
            {
                processor(items, value, allDescriptors);
            }

            [NotNull]
            private readonly IList<Guid> dcIds;

            private readonly bool value;
            [NotNull]
            private readonly Action<List<Guid>, bool, List<EventDCDescriptor>> processor;

            /// <summary>
            /// The same list instance is passed to every group call, so after Process it holds the
            /// descriptors appended for all groups.
            /// </summary>
            private readonly List<EventDCDescriptor> allDescriptors;
        }

        /// <summary>
        /// Loads DCs of type TDC in groups, so each query's IN list holds one group instead of
        /// every id. Results accumulate in dcs across groups.
        /// </summary>
        private sealed class DCsRetrieverChunked<TDC> : GroupProcessor<Guid>
            where TDC : DC
        {
            public DCsRetrieverChunked(DCManagerBase dcManager, IList<string> dcIdList) : base(dcIdList.Count)
            {
                this.dcManager = dcManager;
                this.dcIdList = dcIdList;
            }

            protected override Guid GetItem(int index)
            {
                // Ids are parsed to Guid here and turned back into strings in ProcessGroup, so
                // each one is normalized to Guid's standard format. A malformed string throws
                // FormatException.
                return new Guid(dcIdList[index]);
            }

            protected override void ProcessGroup(List<Guid> dcIds)
            {
                var strings = dcIds.ConvertAll(id => id.ToString());
                var dbExpression = DbExpression.InExpression(new Field(typeof(TDC), "id"), strings);
                // Rows are appended in the order each query returns them; nothing reorders them to
                // match the input ids, and ids with no row simply produce nothing.
                var list = dcManager.GetDCs<TDC>(dbExpression);
                dcs.AddRange(list);
            }

            /// <summary>
            /// Meaningful only after Process has run; before that the list is empty.
            /// </summary>
            public List<TDC> GetDCs()
            {
                return dcs;
            }

            private readonly DCManagerBase dcManager;

            private readonly IList<string> dcIdList;
            private readonly List<TDC> dcs = new List<TDC>();
        }

        public void SetCheckPassword(IDC dc, string checkPassword)
        {
            dc.CheckPassword = checkPassword;
            Update(dc);
        }

        /// <summary>
        /// The result may be shorter than dcIds when some ids have no row, and its order follows
        /// the per-group query results rather than the input order.
        /// </summary>
        public IList<DC> FindDCs(IList<Guid> dcIds)
        {
            var respondIds = dcIds.Select(id => id.ToString()).ToList();
            using (Performance.Logger("FindDCs").Logger("Count: {0}.", dcIds.Count.ToString()).Measure())
                return RetrieveDCsChunked<DC>(respondIds);
        }

        /// <summary>
        /// GetDC and Exists both build on this lookup and treat a null result as "no such DC".
        /// </summary>
        public IDC FindDC(Guid dcId)
        {
            using (Performance.Logger("FindDC").Logger(dcId.ToString()).Measure())
                return hibernateService.Find<DC>(dcId);
        }

        [NotNull]
        public IDC GetDC(Guid dcId)
        {
            var dc = FindDC(dcId);
            if (dc == null)
                throw new ApplicationException(string.Format("Не найден документооборот \"{0}\"", dcId));
            return dc;
        }

        public void Update(IDC dc)
        {
            hibernateService.SaveOrUpdate(dc);
        }

        [NotNull]
        public IDocumentContent GetDocumentContent(Guid docId)
        {
            // Only the DocumentContentInfo row is checked before the content manager is asked.
            // When that row is absent, DocumentContentNotFoundException carries the requested id.
            var documentContentInfo = hibernateService.Find<DocumentContentInfo>(docId);
            if (documentContentInfo == null)
                throw new DocumentContentNotFoundException(docId);
            return documentContentManager.Get(docId);
        }

        public void UpdateSendTime(Guid dcId, DateTime sendTime)
        {
            UpdateSendTime(GetDC(dcId), sendTime);
        }

        /// <summary>
        /// The column is written by a direct UpdateQuery, then the property is set and the entity
        /// saved, so both the table row and the in-memory object carry the new value.
        /// </summary>
        public void UpdateLastChangeDateTimeUTC(IDC dc, DateTime value)
        {
            if (dc == null)
                throw new ArgumentNullException("dc");
            UpdateDCField(dc, DC.LastChangeDateTimeUTCField, value);
            dc.LastChangeDateTimeUTC = value;
            Update(dc);
        }

        public void ChangeArchivedState(IDC dc, bool isArchived)
        {
            // Returns early without a save when the flag already has the requested value.
            if (dc.IsArchived == isArchived)
                return;
            dc.IsArchived = isArchived;
            Update(dc);
        }

        public void ChangeReadState(bool isRead, params IDC[] dcs)
        {
            // The bulk path updates the rows and publishes the read event. The loop after it then
            // sets the flag on the passed objects, so callers holding them see the new value
            // without reloading.
            ChangeReadState(isRead, dcs.Select(dc => dc.Id).ToList());
            dcs.ForEach(dc => dc.IsRead = isRead);
        }

        /// <summary>
        /// Before adding, every existing printed form made from this source document is removed.
        /// Any printed form still in Preparing state is also detached from the DC. The new document
        /// gets a fresh Guid and the current UTC time.
        /// </summary>
        public PrintedFormDocument AddPrintedFormDocument(IDC dc, IDocument document, IDataWithSize documentContent, ContentType contentType, PrintFormStatus printFormStatus)
        {
            RemoveAllDocumentsForParent<PrintedFormDocument>(dc, document.Id);
            // These Preparing documents are only detached from the DC's collection here; no
            // hibernateService.Remove is called for them.
            foreach (var printedFormDocument in dc.GetDocuments<PrintedFormDocument>().Where(x => x.Status == PrintFormStatus.Preparing))
                dc.RemoveDocument(printedFormDocument);
            return AddDocument(new DocumentProxy(Guid.NewGuid(), documentContent), content => new PrintedFormDocument(dc, document, content, contentType, DateTime.UtcNow, printFormStatus));
        }

        public void ChangeReadState(bool isRead, IList<Guid> dcIds)
        {
            // Both ChangeReadState and ChangeArchivedState use ChangeBooleanState: rows are
            // updated group by group, then one event carrying the descriptors of all updated DCs
            // is published.
            ChangeBooleanState(isRead, dcIds, DC.IsReadField, descriptors => new DCsIsReadUpdatedEvent(descriptors));
        }

        public void ChangeArchivedState(bool isArchived, IList<Guid> dcIds)
        {
            ChangeBooleanState(isArchived, dcIds, DC.IsArchivedField, descriptors => new DCsIsArchivedUpdatedEvent(descriptors));
        }

        public bool Exists(Guid dcId)
        {
            return FindDC(dcId) != null;
        }

        public void Remove(IDC dc)
        {
            // The DC is reloaded by its runtime type so the subtype mapping is used. Documents
            // that have a parent are removed before the DC itself. An id with no row does nothing.
            var dcType = dc.GetType();
            var fnsDc = (DC)hibernateService.Find(dcType, dc.Id);
            if (fnsDc != null)
            {
                fnsDc.FindDocuments<IDocument>().Where(d => d.ParentDocument != null).ForEach(hibernateService.Remove);
                hibernateService.Remove(fnsDc);
            }
        }

        public void UpdateSendTime(IDC dc, DateTime sendTime)
        {
            dc.SendTime = sendTime;
            Update(dc);
        }

        public void UpdateCreator(IDC dc, Guid? userId)
        {
            dc.CreatorId = userId;
            Update(dc);
        }

        public void UpdateSendTimeIfNull(Guid dcId, DateTime sendTime)
        {
            // The WHERE clause matches the id and a null SendTime together, so a send time already
            // stored is kept. For example, a DC whose SendTime is already set is left untouched.
            var updateQuery = new UpdateQuery(typeof(DC))
            {
                WhereExpression = DbExpression.LogicExpression(LogicOperator.And,
                    DbExpression.FieldExpression(DC.IdField, SqlOperator.Equal, dcId.ToString()),
                    DbExpression.IsNullExpression(DC.SendTimeField))
            };
            updateQuery.SetField(new UpdateQuery.UpdateFieldValueData(DC.SendTimeField, sendTime));
            IEventNotifier eventNotifier = new EventNotifier<DCSendDateTimeUpdatedEvent>(new DCSendDateTimeUpdatedEvent(dcId.ToString(), sendTime));
            // The DCSendDateTimeUpdatedEvent notifier is handed to the query execution rather than
            // published directly here.
            hibernateService.ExecuteQuery<object>(updateQuery, new[] { eventNotifier });
        }

        /// <summary>
        /// Order matters: the content is created first, then the delegate builds the document from
        /// it. If the delegate throws, GetCreatedDocument removes that content and rethrows. A
        /// proxy implementing IDocumentProxyWithContentType overrides the content type the delegate
        /// set.
        /// </summary>
        public TDocument AddDocument<TDocument>(IDocumentProxy documentProxy, Func<IDocumentContent, TDocument> createDocument) where TDocument : class, IDocument
        {
            var documentContent = CreateDocumentContent<TDocument>(documentProxy);
            var document = GetCreatedDocument(documentContent, createDocument);
            if (documentProxy is IDocumentProxyWithContentType)
                document.ContentType = ((IDocumentProxyWithContentType)documentProxy).ContentType;

            hibernateService.Save(document);
            hibernateService.Save(documentContent.ToDocumentContentInfo());
            hibernateService.SaveOrUpdate(document.DC);
            return document;
        }

        public virtual void UpdateDocumentContent(IDocument document, IDocumentProxy documentProxy, IFormatsDocumentGetter formatsDocumentGetter)
        {
            // Cached format variants of the document are invalidated before the new content is
            // created under the document's own id and its info row saved.
            formatsDocumentGetter.Invalidate(document);
            // This checks the document's runtime type, while CreateDocumentContent checks the
            // generic argument. Contains compares exact types, so a subclass of a listed type does
            // not match.
            var saveFileSystem = docTypesForProbablySaveFileSystem.Contains(document.GetType());
            var documentContentNew = documentContentManager.Create(document.Id, documentProxy.Data, saveFileSystem);
            hibernateService.SaveOrUpdate(documentContentNew.ToDocumentContentInfo());
            UpdateDocumentContentInternal(document, documentContentNew);
            hibernateService.SaveOrUpdate(document);
        }

        protected virtual void UpdateDocumentContentInternal(IDocument document, IDocumentContent documentContentNew)
        {
            document.UpdateContent(documentContentNew);
        }

        public void RemoveDocument<TDocument>(IDC dc)
            where TDocument : class, IDocument
        {
            // Only the single document returned by FindDocument is removed; when there is none,
            // the DC is not saved.
            var documentForRemove = dc.FindDocument<TDocument>();
            if (documentForRemove == null)
                return;
            dc.RemoveDocument(documentForRemove);
            hibernateService.Remove(documentForRemove);
            Update(dc);
        }

        public void RemoveDocuments<TDocument>(IDC dc)
            where TDocument : class, IDocument
        {
            var documents = dc.GetDocuments<TDocument>();
            RemoveDocuments(dc, documents);
        }

        public void RemoveAllDocumentsForParent<TDocument>(IDC dc, Guid parentDocumentId)
            where TDocument : class, IDocument
        {
            // Documents without a parent are skipped. ToArray materializes the selection before
            // any removal changes the DC's collection.
            var documents = dc.FindDocuments<TDocument>().Where(d => d.ParentDocument != null && d.ParentDocument.Id.Equals(parentDocumentId)).ToArray();
            RemoveDocuments(dc, documents);
        }

        private void RemoveDocuments<TDocument>(IDC dc, TDocument[] documents)
            where TDocument : class, IDocument
        {
            // An empty array returns without saving the DC.
            if (documents.IsEmpty())
                return;
            foreach (var document in documents)
            {
                dc.RemoveDocument(document);
                hibernateService.Remove(document);
            }
            Update(dc);
        }

        public virtual IAccount ReassignOrganizationIfNeeded(IDC fnsDC)
        {
            // The base implementation returns the DC's current account unchanged.
            return fnsDC.GetAccount();
        }

        [CanBeNull]
        public IDocument FindDocument(Guid id)
        {
            return hibernateService.Find<Document>(id);
        }

        public int GetTotalCount()
        {
            var result = hibernateService.ExecuteSqlQuery(DCsCountSql, new[] { new ScalarReturn(NHibernateUtil.Int32, "DCsCount") });
            // The query yields one scalar row, DCsCount, which is cast to int.
            return (int)result[0];
        }

        /// <summary>
        ///  Возвращает объекты ДО из выборки, отсортированной по идентификатору.
        /// </summary>
        /// <param name="start">Позиция ДО, с которой начинается запрашиваемый участок выборки.</param>
        /// <param name="count">Размер запрашиваемого участка выборки.</param>
        /// <execeptions>
        ///  <exeception cref="ArgumentException">Выбрасывается, если один из параметров операции является отрицательным.</exeception>
        /// </execeptions>
        public IDC[] GetDCPortion(int start, int count)
        {
            if (start < 0 || count < 0)
                throw new ArgumentException();
            var totalCount = GetTotalCount();
            // Example: with 10 DCs in total, start 10 returns an empty array, and start 8 with
            // count 5 trims count to 2.
            if (start >= totalCount || count == 0)
                return new IDC[] { };
            if (start + count > totalCount)
                count = totalCount - start;

            IList idsList;
            using (Performance.Logger("GetDCPortion ids").Logger(string.Format("{0}, {1}", start, count)).Measure())
            {
                // IdPortionSql takes the first start+count ids ascending, keeps the last count of
                // them by sorting descending, and then restores ascending order. With start 8 and
                // count 2, the top 10 ids are taken, their top 2 descending are the 9th and 10th
                // ids, and those two are returned ascending.
                idsList = hibernateService.ExecuteSqlQuery(
                    IdPortionSql,
                    new[] {
                        new QueryParameter("start", start, NHibernateUtil.Int32),
                        new QueryParameter("count", count, NHibernateUtil.Int32)
                    },
                    new[] { new ScalarReturn(NHibernateUtil.String, "ID") }
                );
            }

            var idField = new Field(typeof(DC), "Id");
            var whereExpression = DbExpression.InExpression(idField, idsList);

            // The IN list does not fix row order, so the objects are sorted by Id again to match
            // the order of the id portion.
            var query = new SelectFieldsQuery(new FromClause(typeof(DC)), typeof(DC)) { WhereExpression = whereExpression };
            query.SetOrderByFields(new LandaNexTuple<Field, OrderByCourse>(idField, OrderByCourse.Asc));

            List<DC> dcList;
            using (Performance.Logger("GetDCPortion objects").Logger(string.Format("{0}, {1}", start, count)).Measure())
            {
                dcList = hibernateService.ExecuteQuery<DC>(query);
            }
            var result = dcList.ToArray();

            return result;
        }

        /// <summary>
        /// Returns every TDC row matching dbExpression as an array. DCsRetrieverChunked uses it
        /// once per group.
        /// </summary>
        protected TDC[] GetDCs<TDC>(DbExpression dbExpression)
            where TDC : IDC
        {
            var query = new SelectFieldsQuery(new FromClause(typeof(TDC)), typeof(TDC))
            {
                WhereExpression = dbExpression
            };
            return hibernateService.ExecuteQuery<TDC>(query).ToArray();
        }

        public void RemoveDocument(IDocument document)
        {
            // The document's own DC is used for detaching and saving, so no DC argument is needed.
            var dc = document.DC;
            dc.RemoveDocument(document);
            hibernateService.Remove(document);
            Update(dc);
        }

        public void SetHasDecryptedContentSent(IHasDecryptedContentSentSign document, bool value)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            document.HasDecryptedContentSent = value;
            hibernateService.SaveOrUpdate(document);
        }

        /// <summary>
        /// Deletes only the stored contents from the content manager; the DC and document entities
        /// stay as they are. A null DC is ignored.
        /// </summary>
        protected void RemoveDCDocumentsContents([CanBeNull] IDC dc)
        {
            if (dc == null)
                return;
            foreach (var document in dc.GetDocuments())
                documentContentManager.Remove(document.Id);
        }

        protected void UpdateDCStatus(IDC dc, int status)
        {
            // Unlike UpdateLastChangeDateTimeUTC, this writes only the column; the Status property
            // of the passed object is not changed here.
            UpdateDCField(dc, DC.StatusField, status);
        }

        private void UpdateDCField(IDC dc, Field field, object value)
        {
            // Filters on the DC id, so exactly one row is targeted. It uses DC.TableType, whereas
            // the bulk updates use typeof(DC).
            var updateQuery = new UpdateQuery(DC.TableType)
            {
                WhereExpression = DbExpression.FieldExpression(DC.IdField, SqlOperator.Equal, dc.Id.ToString())
            };
            updateQuery.SetField(new UpdateQuery.UpdateFieldValueData(field, value));
            hibernateService.ExecuteQuery<object>(updateQuery);
        }

        private IDocumentContent CreateDocumentContent<TDocument>(IDocumentProxy documentProxy)
            where TDocument : class, IDocument
        {
            var saveFileSystem = docTypesForProbablySaveFileSystem.Contains(typeof(TDocument));
            return documentContentManager.Create(documentProxy.Id, documentProxy.Data, saveFileSystem);
        }

        private TDocument GetCreatedDocument<TDocument>(IDocumentContent documentContent, Func<IDocumentContent, TDocument> createDocument)
            where TDocument : class, IDocument
        {
            // Keeps a failed document construction from leaving its freshly created content
            // behind; the original exception is rethrown.
            try
            {
                return createDocument(documentContent);
            }
            catch (Exception)
            {
                documentContentManager.Remove(documentContent.Id);
                throw;
            }
        }

        private void ChangeBooleanState<TEvent>(bool state, IList<Guid> dcIds, Field field, Func<IEnumerable<EventDCDescriptor>, TEvent> createEvent)
            where TEvent : Event<IEnumerable<EventDCDescriptor>>
        {
            log.Info(string.Format("Запуск изменения булева поля {0} у списка ДО-ов из {1} шт.", field.Name, dcIds.Count));
            var descriptorList = new List<EventDCDescriptor>();
            // The delegate captures field, so one processor class serves every boolean column.
            // Each group appends its descriptors to descriptorList.
            new DCChangeBoolFieldGroupProcessor(dcIds, state, (dcs, state1, events) => UpdateDCsField(dcs, field, state1, events), descriptorList).Process();

            log.InfoFormat("Изменение булева поля выполнено.");
            var eventNotifier = new EventNotifier<TEvent>(createEvent(descriptorList));
            // One notification is published on the service's bus after all groups are done. An
            // exception from any group propagates before this point, so no event is sent then,
            // even though earlier groups were already written.
            eventNotifier.Notify(hibernateService.NotificationBus);
        }

        private List<TDC> RetrieveDCsChunked<TDC>(IList<string> dcIds)
            where TDC : DC
        {
            var dcsRetriever = new DCsRetrieverChunked<TDC>(this, dcIds);
            dcsRetriever.Process();
            return dcsRetriever.GetDCs();
        }

        private void UpdateDCsField([NotNull] IList<Guid> dcIds, [NotNull] Field field, object value, List<EventDCDescriptor> dcDescriptorsResult)
        {
            // An empty group returns early, skipping both the update and the descriptor lookup.
            if (dcIds.IsEmpty())
                return;
            using (Performance.Logger("UpdateDCsField({0}, count: {1})", field.Name, dcIds.Count).Measure())
            {
                var dcsIdsString = dcIds.Select(id => id.ToString());

                var whereExpression = DbExpression.InExpression(DC.IdField, dcsIdsString.ToList());
                var updateQuery = new UpdateQuery(typeof(DC))
                {
                    WhereExpression = whereExpression
                };
                updateQuery.SetField(new UpdateQuery.UpdateFieldValueData(field, value));
                hibernateService.ExecuteQuery<object>(updateQuery);
                // Descriptors are built after the update for exactly the ids of this group, so
                // they are read after the new value was written.
                dcDescriptorsResult.AddRange(new EventDCDescriptorFactory().Create(hibernateService, dcIds));
            }
        }

        protected readonly INHibernateService hibernateService;
        private readonly IDocumentContentManager documentContentManager;

        /// <summary>
        /// Counts all rows of the DCs table; GetDCPortion uses it to clamp the requested range.
        /// </summary>
        private const string DCsCountSql = "select count(Id) as DCsCount from DCs";

        /// <summary>
        /// TOP is SQL Server syntax. The :start + :count sum is computed inside the query, and the
        /// inner query must keep Id ascending for the portion to be contiguous.
        /// </summary>
        private const string IdPortionSql = @"
select id from
	(select top(:count) id from
		(select top(:start + :count) Id from DCs order by Id asc) as limitQuery
	order by Id desc) as takeQuery
order by Id asc";

        /// <summary>
        /// Document types whose content the content manager is told it may store on the file
        /// system; CreateDocumentContent and UpdateDocumentContent pass the match as the
        /// saveFileSystem flag.
        /// </summary>
        private readonly IList<Type> docTypesForProbablySaveFileSystem = new[] { typeof(Report), typeof(ReportAttachmentDocument), typeof(PFRBunchDocument) };
        private static readonly ILog log = LogManager.GetLogger("Core");
    }
}
