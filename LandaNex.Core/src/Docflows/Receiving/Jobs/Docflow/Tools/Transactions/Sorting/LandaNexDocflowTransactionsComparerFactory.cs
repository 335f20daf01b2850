/*
 * Turns a docflow type name into the comparer that orders LandaNexTransaction objects for that
 * docflow. It checks the name against a fixed set of DocflowType constants one after another and
 * returns a new comparer for the first match.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using LandaNex.Common.Tools.Extensions;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools.Transactions.Sorting
{
    /// <summary>
    /// Chooses the stage-order comparer for a docflow type. Names match ignoring case.
    /// </summary>
    public class LandaNexDocflowTransactionsComparerFactory : IKELiteDocflowTransactionsComparerFactory
    {
        /// <summary>
        /// Every call builds a fresh comparer, so comparers are never shared between callers or
        /// between sorts.
        /// </summary>
        public IComparer<LandaNexTransaction> Create(string docflowType)
        {
            // Rejecting null here means a missing name surfaces as ArgumentNullException and never
            // reaches the EqualsIgnoreCase comparisons below.
            if(docflowType == null)
            {
                throw new ArgumentNullException("docflowType");
            }

            // Each branch returns as soon as it matches, so at most one comparer is created per
            // call.
            if(DocflowType.Fns534Report.EqualsIgnoreCase(docflowType))
            {
                return new Fns534ReportTransactionsComparer();
            }
            if(DocflowType.Fns534Ion.EqualsIgnoreCase(docflowType))
            {
                return new Fns534IonTransactionsComparer();
            }
            if(DocflowType.StatReport.EqualsIgnoreCase(docflowType))
            {
                return new StatReportTransactionsComparer();
            }
            if(DocflowType.FssReport.EqualsIgnoreCase(docflowType))
            {
                return new FssReportTransactionsComparer();
            }
            if(DocflowType.Fns534Submission.EqualsIgnoreCase(docflowType))
            {
                return new Fns534SubmissionTransactionsComparer();
            }
            if(DocflowType.SfrReport.EqualsIgnoreCase(docflowType))
            {
                return new SfrReportTransactionsComparer();
            }
            if(DocflowType.PfrReport.EqualsIgnoreCase(docflowType))
            {
                return new PfrReportTransactionsComparer();
            }

            // An unlisted docflow type throws instead of falling back to some default ordering.
            throw new ArgumentException(@"Неподдерживаемый тип ДО: '" + docflowType + @"'");
        }
    }
}
