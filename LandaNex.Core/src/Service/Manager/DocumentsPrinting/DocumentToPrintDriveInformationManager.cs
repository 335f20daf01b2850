/*
 * Stores and queries drive information records attached to documents for printing, all through the
 * injected NHibernate service. FindFor filters on DocumentId and ExpirationDateTime and returns
 * the latest-expiring record that has not expired yet. RemoveFor runs a second query without the
 * expiry filter, so expired records are deleted too. The static Field objects describe the columns
 * both queries filter and sort on.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentsPrinting;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.DocumentsPrinting
{
    public class DocumentToPrintDriveInformationManager : IDocumentToPrintDriveInformationManager
    {
        public DocumentToPrintDriveInformationManager([NotNull] INHibernateService nHibernateService)
        {
            this.nHibernateService = nHibernateService ?? throw new ArgumentNullException(nameof(nHibernateService));
        }

        public void SaveOrUpdate([NotNull] DocumentToPrintDriveInformation driveInformation)
        {
            if (driveInformation == null)
                throw new ArgumentNullException(nameof(driveInformation));
            nHibernateService.SaveOrUpdate(driveInformation);
        }

        [CanBeNull]
        public DocumentToPrintDriveInformation FindFor([NotNull] IDocument document)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            // Example: this document has records expiring in one hour and in three hours, plus one
            // that expired five minutes ago. The filter drops the expired record and the
            // descending sort returns the three-hour one. With no unexpired record the result is
            // null.
            var dbQuery = new SelectObjectListQuery(tableType);
            var documentIdExpression = DbExpression.FieldExpression(DocumentIdField, SqlOperator.Equal, document.Id);
            // The cut-off is taken at call time with DateTime.Now, and because of GreaterOrEqual a
            // record expiring exactly at that moment still matches.
            var expirationExpression = DbExpression.FieldExpression(ExpirationDateTime, SqlOperator.GreaterOrEqual, DateTime.Now);

            dbQuery.WhereExpression = DbExpression.LogicExpression(
                LogicOperator.And,
                documentIdExpression,
                expirationExpression
            );

            dbQuery.SetOrderByFields(new LandaNexTuple<Field, OrderByCourse>(ExpirationDateTime, OrderByCourse.Desc));

            return nHibernateService.ExecuteQuery<DocumentToPrintDriveInformation>(dbQuery)
                                    .FirstOrDefault();
        }

        public void RemoveFor([NotNull] IDocument document)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            var driveInformations = GetAllDocumentToPrintDriveInformationsFor(document);
            // Each record is removed by its own Remove call; a document with no records leaves
            // nothing to do.
            foreach (var driveInformation in driveInformations)
            {
                nHibernateService.Remove(driveInformation);
            }
        }

        private List<DocumentToPrintDriveInformation> GetAllDocumentToPrintDriveInformationsFor(IDocument document)
        {
            var dbQuery = new SelectObjectListQuery(tableType);
            var documentIdExpression = DbExpression.FieldExpression(DocumentIdField, SqlOperator.Equal, document.Id);

            dbQuery.WhereExpression = documentIdExpression;

            return nHibernateService.ExecuteQuery<DocumentToPrintDriveInformation>(dbQuery);
        }

        private readonly INHibernateService nHibernateService;

        private static readonly Type tableType = typeof(DocumentToPrintDriveInformation);
        /// <summary>
        /// These string names must match the members of DocumentToPrintDriveInformation that the
        /// queries filter and sort on.
        /// </summary>
        private static readonly Field DocumentIdField = new Field(tableType, "DocumentId", typeof(Guid));
        private static readonly Field ExpirationDateTime = new Field(tableType, "ExpirationDateTime", typeof(DateTime));
    }
}
