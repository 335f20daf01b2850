/*
 * Loads descriptors for both tax-report circulation kinds by running the MNS and Fns534 queries
 * through the base Select and concatenating the results, MNS rows first.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;
using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.FnsReport
{
    public class FnsReportDescriptorsFactory : DCViewDescriptorsFactory
    {
        protected override IList<IDCViewDescriptor> Select(
            INHibernateService hibernateService,
            IList<Guid> dcIds,
            bool onlyActive,
            Guid? userId
            )
        {
            var result = new List<IDCViewDescriptor>();

            // The same table instance is passed to Select and captured by the row lambda, so each
            // RowValuesRetriever reads columns through the ScalarReturn objects this table
            // registered.
            var mnsReportTable = new MnsReportTable();
            result.AddRange(
                Select(
                    hibernateService,
                    mnsReportTable,
                    objects => new MnsReportDCViewDescriptor(
                        new RowValuesRetriever(mnsReportTable, objects),
                        mnsReportTable),
                    dcIds,
                    onlyActive,
                    userId));

            // Both queries get the same dcIds, onlyActive and userId filters. A circulation can
            // match only one of them, because each SQL filters on its own DCType.
            var fns534ReportTable = new Fns534ReportTable();
            result.AddRange(
                Select(
                    hibernateService,
                    fns534ReportTable,
                    objects => new Fns534ReportDCViewDescriptor(
                        new RowValuesRetriever(fns534ReportTable, objects),
                        fns534ReportTable),
                    dcIds,
                    onlyActive,
                    userId));

            return result;
        }
    }
}
