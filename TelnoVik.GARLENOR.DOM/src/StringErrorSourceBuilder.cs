/*
 * Builds a string error source from the description given at construction; the method is virtual
 * and the field protected, for subclasses.
 */
namespace TelnoVik.GARLENOR.DOM
{
    public class StringErrorSourceBuilder
        : IErrorSourceBuilder
    {
        public StringErrorSourceBuilder(string description)
        {
            this.description = description;
        }

        public virtual ErrorSource BuildErrorSource()
        {
            return new StringErrorSource(this.description);
        }

        protected readonly string description;
    }
}
