/*
 * Finds the ids of DCs of one concrete kind by running a grouped query over their documents
 * through the NHibernate service. The base joins Document to DC, then joins the concrete DC and
 * document types onto them by Id, so only rows of those types match. Subclasses fix the types and
 * may add joins through CorrectFindExpression before the query is built. The caller supplies the
 * where expression and the row limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public abstract class DCFinderBase<TDC, TDocument> : IDCFinder
        where TDC : DC
        where TDocument : Document
    {
        private readonly TelnoVik.GARLENOR.LandaNex.Core.Service.NH.INHibernateService hibernateService;
        public abstract TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.DCType DCType { get; }

        protected DCFinderBase(TelnoVik.GARLENOR.LandaNex.Core.Service.NH.INHibernateService hibernateService)
        {
            this.hibernateService = hibernateService;
        }

        public List<Guid> Find(int maxResults, TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.DbExpression expression)
        {
            var fromClause = new TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.FromClause(typeof(Document));
            // Document's link to its DC; it is both the selected column and the join key to DC.
            var documentDCIdField = new TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.Field(typeof(Document), "dc.Id");

            TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.Field dcIdField = new TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.Field(typeof(DC), "id");
            fromClause.AddJoinedTable(dcIdField, documentDCIdField);
            // Inner joins on the subclass tables limit results to DCs of type TDC whose documents
            // are of type TDocument.
            fromClause.AddJoinedTable(new TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.Field(typeof(TDC), "Id"), new TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.Field(typeof(DC), "Id"));
            fromClause.AddJoinedTable(new TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.Field(typeof(TDocument), "Id"), new TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.Field(typeof(Document), "Id"));

            // Hook for subclass joins; it must run before the query is created, because the query
            // takes this fromClause.
            CorrectFindExpression(fromClause);

            // Selects the DC id from document rows, so a DC with several documents would appear
            // once per document without the grouping below.
            var query = new TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.SelectFieldsQuery(
                fromClause,
                new[] { documentDCIdField })
                            {
                                MaxResults = maxResults,
                                WhereExpression = expression
                            };

            query.SetOrderByFields(new[] { DC.CreateTimeField });

            // Grouping on the DC id collapses those rows into one per DC; CreateTimeField is
            // grouped as well because SQL requires an ordered column to be grouped or aggregated.
            query.SetGroupByFields(new[] { documentDCIdField, DC.CreateTimeField });

            return hibernateService.ExecuteQuery<Guid>(query).ToList();
        }

        /// <summary>
        /// Empty by default; overrides add joins to fromClause.
        /// </summary>
        protected virtual void CorrectFindExpression(TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools.FromClause fromClause)
        {
        }
    }
}
