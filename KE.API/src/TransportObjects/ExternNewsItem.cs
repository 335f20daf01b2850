using System;

namespace KE.API.TransportObjects
{
    /// <summary>
    /// One new transaction of the news feed: its docflow, organization, date and approximate size.
    /// </summary>
    public class ExternNewsItem
    {
        public ExternNewsDocflowInfo DocflowInfo { get; set; }

        public ExternNewsTransactionInfo TransactionInfo { get; set; }

        public ExternUuidInAttribute Organization { get; set; }

        public DateTime? Date { get; set; }

        public long ApproximateSize { get; set; }
    }
}
