/*
 * Supplies Fns534 submission view descriptors for the requested circulation ids by running the
 * inherited Select with Fns534SubmissionTable and a row-to-descriptor mapping.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.Fns534Submission
{
    public class Fns534SubmissionDescriptorsFactory : DCViewDescriptorsFactory
    {
        protected override IList<IDCViewDescriptor> Select(INHibernateService nHibernateService,
            IList<Guid> dcIds, bool onlyActive, Guid? userId)
        {
            var resultList = new List<IDCViewDescriptor>();

            var submissionTable = new Fns534SubmissionTable();
            // One table instance serves both the query and every RowValuesRetriever, so the
            // columns read for each row line up with the query's columns.
            resultList.AddRange(Select(nHibernateService, submissionTable,
                objects => new Fns534SubmissionDCViewDescriptor(new RowValuesRetriever(submissionTable, objects), submissionTable), dcIds, onlyActive, userId));

            return resultList;
        }
    }
}
