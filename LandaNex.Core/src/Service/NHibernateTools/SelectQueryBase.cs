/*
 * Holds the FROM clause and the select options that SelectFieldsQuery reads when rendering.
 * MaxResults defaults to int.MaxValue, which SelectFieldsQuery treats as no row limit.
 */
using NHibernate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    public abstract class SelectQueryBase : DatabaseQuery
    {
        protected SelectQueryBase(FromClause from)
        {
            this.from = from;
        }

        public FromClause From
        {
            get { return from; }
        }

        public bool Distinct { get; set; }

        public bool SelectOnlyCount { get; set; }

        public int MaxResults
        {
            get { return maxResults; }
            set { maxResults = value; }
        }

        private readonly FromClause from;
        private int maxResults = int.MaxValue;
    }
}
