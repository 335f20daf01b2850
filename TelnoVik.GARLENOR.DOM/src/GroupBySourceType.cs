/*
 * Holds errors that share one error source type, copied into a list at construction so later
 * changes to the input collection don't affect it.
 */
using System;
using System.Collections;

namespace TelnoVik.GARLENOR.DOM
{
    public class GroupBySourceType
        : IEnumerable
    {
        public GroupBySourceType(Type errorSourceType, IEnumerable errors)
        {
            ErrorSourceType = errorSourceType;
            this.errors = new ArrayList();
            // Each element is cast to Error, so a non-Error item throws.
            foreach (Error error in errors)
                this.errors.Add(error);
        }
		
        public IEnumerator GetEnumerator()
        {
            return this.errors.GetEnumerator();
        }

        public Type ErrorSourceType { get; private set; }

        private readonly ArrayList errors;
    }
}
