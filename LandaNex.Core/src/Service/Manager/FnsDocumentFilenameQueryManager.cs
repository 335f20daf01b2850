/*
 * Answers two existence questions against stored report data. The first is whether a report file
 * name is already known; the second is which names in a set already belong to attachments of
 * reports past a status threshold. Both methods build a query object and hand it to the query
 * manager.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class FnsDocumentFilenameQueryManager : IFnsDocumentFilenameQueryManager
    {
        private readonly IQueryManager queryManager;

        public FnsDocumentFilenameQueryManager(IQueryManager queryManager)
        {
            this.queryManager = queryManager;
        }

        public bool ContainsReportFilename(string filename)
        {
            var query = new SelectFieldsQuery(
                new FromClause(typeof(FnsDocumentFilename)),
                typeof(FnsDocumentFilename))
            {
                // The name is normalised with ToFormattedFilename before comparison, so stored
                // names must be in the same formatted form to match.
                WhereExpression = DbExpression.FieldExpression(FnsDocumentFilename.filenameField, SqlOperator.Equal, filename.ToFormattedFilename())
            };
            return queryManager.FirstOrDefault<FnsDocumentFilename>(query) != null;
        }

        public IList<string> GetExistingAttachmentFilenames(string[] filenames)
        {
            var filenameField = new Field(typeof(ReportAttachmentDocument), "filename");
            var fromClause = new FromClause(typeof(ReportAttachmentDocument));
            // Attachments are joined to their report through the dc.Id field so that the report
            // status can be filtered.
            fromClause.AddJoinedTable(new Field(typeof(Fns534ReportDC), "Id"), new Field(typeof(ReportAttachmentDocument), "dc.Id"));
            var query = new SelectFieldsQuery(fromClause, filenameField)
            {
                WhereExpression = DbExpression.LogicExpression(
                LogicOperator.And,
                DbExpression.InExpression(filenameField, filenames),
                DbExpression.FieldExpression(new Field(typeof(Fns534ReportDC), "Fns534Status"), SqlOperator.GreaterOrEqual, 50.ToString()))
            };
            // Names that are not found are simply absent from the result, so the list can be
            // shorter than the input.
            return queryManager.ExecuteQuery<string>(query);
        }
    }
}
