/*
 * Checks that the error resolver takes the registration for the nearest registered base type of an
 * exception, uses the factory when one is registered, and returns null for an exception with no
 * registered ancestor.
 */
using System;
using System.IO;
using System.Net;
using Kontur.Api.Errors;
using Xunit;

namespace Kontur.Api.Formatters.Tests
{
    public class ErrorResolverTests
    {
        [Fact]
        public void TheNearestRegisteredAncestorOfTheExceptionDecidesTheError()
        {
            var resolver = new ErrorResolver();
            var invalid = new Urn("urn:error:invalid");
            resolver.Register<ArgumentException>(invalid, HttpStatusCode.BadRequest);
            resolver.Register<ArgumentNullException>(ex => new Error(invalid, HttpStatusCode.BadRequest, "missing " + ex.ParamName));

            var fromAncestor = resolver.Resolve(new ArgumentOutOfRangeException("count", "too big"));
            var fromOwn = resolver.Resolve(new ArgumentNullException("name"));

            Assert.Equal(invalid, fromAncestor.Id);
            Assert.Equal(HttpStatusCode.BadRequest, fromAncestor.StatusCode);
            // StartsWith is used because ArgumentException.Message appends the parameter name
            // after the given text.
            Assert.StartsWith("too big", fromAncestor.Message);
            Assert.Equal("missing name", fromOwn.Message);
            Assert.Null(resolver.Resolve(new IOException()));
        }
    }
}
