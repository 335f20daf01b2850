/*
 * Exercises string patterns whose Check returns normally on a match and throws SatisfyException
 * otherwise. RegexPattern matches a line and passes each named group to its own sub-pattern,
 * including a ValueCapture that stores the text and raises its Capture event. DisjunctionPattern
 * accepts input that any alternative accepts. XmlPattern compares documents and checks the node at
 * a given path with a separate pattern.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.Core.Text;
using Xunit;

namespace TelnoVik.GARLENOR.Core.Tests
{
    public class TextPatternTests
    {
        [Fact]
        public void RegexPatternChecksNamedGroupsAndCapturesTheirValues()
        {
            var id = new ValueCapture();
            string captured = null;
            id.Capture += value => captured = value;
            // The date group must lie within five seconds of the expected moment: 14:07:12 is
            // three seconds off and passes, while 14:07:20 is eleven seconds off and fails with a
            // message naming the group.
            var pattern = new RegexPattern(@"^sent (?<date>\S+ \S+) id=(?<id>\w+)$", new Dictionary<string, StringPattern>
                {
                    { "date", new DateTimePattern(new DateTime(2024, 3, 5, 14, 7, 9), TimeSpan.FromSeconds(5)) },
                    { "id", id },
                });

            pattern.Check("sent 05.03.2024 14:07:12 id=abc42");

            Assert.Equal("abc42", id.Value);
            Assert.Equal("abc42", captured);
            var late = Assert.Throws<SatisfyException>(() => pattern.Check("sent 05.03.2024 14:07:20 id=abc42"));
            Assert.Contains("\"date\"", late.Message);
            Assert.Throws<SatisfyException>(() => pattern.Check("received"));
        }

        [Fact]
        public void DisjunctionAcceptsAnyAlternativeAndNamesEveryFailure()
        {
            var pattern = new DisjunctionPattern(new ConstantsDisjunctionPattern("yes", "да"), new GuidPattern());

            pattern.Check("да");
            pattern.Check(Guid.NewGuid().ToString());
            var exception = Assert.Throws<SatisfyException>(() => pattern.Check("no\nway"));
            // The message shows the newline escaped as a backslash followed by n, which is why the
            // expected text is a verbatim string.
            Assert.Contains(@"no\nway", exception.Message);
        }

        [Fact]
        public void XmlPatternComparesDocumentsSortedAndChecksVolatileNodesByPattern()
        {
            // The pattern lists b before a, yet with the second argument true a document with a
            // before b passes; the {id} text at /r/a is checked as a Guid instead of literally.
            var pattern = new XmlPattern("<r><b x='1'/><a>{id}</a></r>", true, new Dictionary<string, StringPattern> { { "/r/a", new GuidPattern() } });

            pattern.Check("<r><a>" + Guid.NewGuid() + "</a><b x='1'/></r>");
            Assert.Throws<SatisfyException>(() => pattern.Check("<r><a>" + Guid.NewGuid() + "</a><b x='2'/></r>"));
            Assert.Throws<SatisfyException>(() => pattern.Check("<r><a>not a guid</a><b x='1'/></r>"));
        }
    }
}
