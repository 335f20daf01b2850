namespace TelnoVik.GARLENOR.DocumentCirculationsDescription
{
    /// <summary>
    /// Base of the named catalogue kinds (exchange, transaction, document, signature, cryptography
    /// and content types); the name is what lookups by name match on.
    /// </summary>
    public abstract class AbstractTypeName
    {
        protected AbstractTypeName(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        private readonly string name;
    }
}
