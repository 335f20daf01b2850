/*
 * Holds the begin and end dates, the period code in numeric and string form, and the year string
 * for one period.
 */
using System;
using Kontur.FormsClassification.FormatsProperties;

namespace Kontur.FormsClassification.Core.FormatsProperties
{
    public class PeriodsInstance
    {
        /// <summary>
        /// принимает значения формата 01.01.2019
        /// </summary>
        public DateTime PeriodBegin { get; set; }
        /// <summary>
        /// принимает значения формата 01.01.2019
        /// </summary>
        public DateTime PeriodEnd { get; set; }
        /// <summary>
        /// PeriodCode and PeriodCodeString are set independently, and nothing here keeps them in
        /// sync.
        /// </summary>
        public int PeriodCode { get; set; }
        public string PeriodCodeString { get; set; }
        public string DateYear { get; set; }
    }
}
