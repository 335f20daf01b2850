/*
 * An immutable record of when one classification form is valid: its file name, a readable
 * description, its begin–end range stored as a DatePeriod, and an optional reason text used in
 * check messages.
 */
using System;
using System.Diagnostics;
using JetBrains.Annotations;

namespace Kontur.FormsClassification
{
    [PublicAPI]
    [DebuggerDisplay("{Period}", Name = "{AllFormsFileName}")]
    public class FormPeriod
    {
        public FormPeriod(string allformsFileName, string description, DateTime begin, DateTime end, string reason)
        {
            AllFormsFileName = allformsFileName;
            Description = description;
            Period = new DatePeriod(begin, end);
            Reason = reason;
        }

        public string AllFormsFileName { get; }
        public string Description { get; }
        public DatePeriod Period { get; }
        public string Reason { get; }
    }
}
