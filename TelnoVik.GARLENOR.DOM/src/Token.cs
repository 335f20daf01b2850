/*
 * Models a token as a name and a value, with reserved names for end-of-file, error and ending
 * tokens created by the static factories. Match compares names only, while Equals and GetHashCode
 * use both name and value. An optional error-source builder, passed in at construction, is used
 * when building an error source.
 */
using TelnoVik.GARLENOR.DOM.Helpers;

namespace TelnoVik.GARLENOR.DOM
{
    public class Token : IErrorSourceBuilder
    {
        public Token(string name, string value = "", IErrorSourceBuilder errorSourceBuilder = null)
        {
            Name = name;
            Value = value;
            this.errorSourceBuilder = errorSourceBuilder;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }

        public ErrorSource BuildErrorSource()
        {
            return Maybe.Return(errorSourceBuilder, b => b.BuildErrorSource(), new StringErrorSource("test"));
        }

        public static Token MakeErrorToken(string value)
        {
            return new Token(errorName, value);
        }

        public static Token MakeErrorToken(string value, IErrorSourceBuilder errorSourceBuilder)
        {
            return new Token(errorName, value, errorSourceBuilder);
        }

        public static Token MakeEndingToken(string value)
        {
            return new Token(endingName, value);
        }

        public static Token MakeEndingToken(string value, IErrorSourceBuilder errorSourceBuilder)
        {
            return new Token(endingName, value, errorSourceBuilder);
        }

        public static Token MakeEOFToken()
        {
            return new Token(eofName);
        }

        public static Token MakeEOFToken(IErrorSourceBuilder errorSourceBuilder)
        {
            return new Token(eofName, "", errorSourceBuilder);
        }

        /// <summary>
        /// Only names are compared and Value is ignored, so Token.Error matches any error token,
        /// whatever message it carries.
        /// </summary>
        public bool Match(Token token)
        {
            return Maybe.Return(token, t => t.Name == Name, false);
        }

        public override string ToString()
        {
            return string.Format("Token[name=\"{0}\", value=\"{1}\"]", Name, Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Token);
        }

        public bool Equals(Token other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Unlike Match, this also compares Value, so an error token carrying a message is not
            // equal to Token.Error.
            return other.Name == Name && other.Value == Value;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines both fields to agree with Equals, and a null field counts as 0;
                // unchecked lets the multiplication by 397 wrap on overflow instead of throwing.
                return ((Name == null ? 0 : Name.GetHashCode())*397) ^ (Value == null ? 0 : Value.GetHashCode());
            }
        }

        /// <summary>
        /// These shared instances have an empty value and no error-source builder, and they work as
        /// name patterns for Match.
        /// </summary>
        public static Token EOF { get; private set; } = new Token(eofName);
        public static Token Error { get; private set; } = new Token(errorName);
        public static Token Ending { get; private set; } = new Token(endingName);

        private const string eofName = "#eof#";
        private const string errorName = "#error#";
        private const string endingName = "#ending#";

        /// <summary>
        /// This stays null when no builder is passed to the constructor or a factory.
        /// </summary>
        private readonly IErrorSourceBuilder errorSourceBuilder;
    }
}
