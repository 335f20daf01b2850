/*
 * Maps each supported DocflowType to the transaction type string treated as that docflow's main
 * transaction. TransactionProvider uses this mapping to pick a transaction, and the exception
 * processor uses it to type its main transaction stub.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools
{
    public class LandaNexDocflowMainTransactionTypeResolver : IKELiteDocflowMainTransactionTypeResolver
    {
        public string ResolveFor(LandaNexDocflow docflow)
        {
            if (docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            // Most report types map to their own Report transaction. Fns534Ion maps to Request and
            // Fns534Submission maps to Submission instead.
            if (docflow.Type == DocflowType.Fns534Report)
                return TransactionType.Fns534Report.Report;
            if (docflow.Type == DocflowType.Fns534Ion)
                return TransactionType.Fns534Ion.Request;
            if (docflow.Type == DocflowType.Fns534Submission)
                return TransactionType.Fns534Submission.Submission;
            if (docflow.Type == DocflowType.StatReport)
                return TransactionType.StatReport.Report;
            if (docflow.Type == DocflowType.FssReport)
                return TransactionType.FssReport.Report;
            if (docflow.Type == DocflowType.SfrReport)
                return TransactionType.SfrReport.Report;
            if (docflow.Type == DocflowType.PfrReport)
                return TransactionType.PfrReport.Report;
            // Unsupported types throw, matching the types handled by
            // RequestLandaNexDocflowJobFactory.
            throw new ArgumentException("Неподдерживаемый тип ДО: '" + docflow.Type + "'");
        }
    }
}
