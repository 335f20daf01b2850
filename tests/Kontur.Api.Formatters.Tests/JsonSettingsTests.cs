/*
 * Round-trips a sample resource through the shared JSON settings to pin down the wire format. By
 * default property names are dashed lower-case and flag enums are written as space-separated
 * dashed words. Urns, links, errors, dates and IP addresses must read back equal. Further tests
 * read an enum from a bare string and a link without href, and switch the naming style to
 * underscores.
 */
using System;
using System.Net;
using Kontur.Api.Errors;
using Kontur.Api.Formatters.Json;
using Kontur.Api.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Kontur.Api.Formatters.Tests
{
    public class JsonSettingsTests
    {
        /// <summary>
        /// Flags lets a combined value such as ReadOnly | WriteAll be written as several words.
        /// </summary>
        [Flags]
        public enum Access
        {
            None = 0,
            ReadOnly = 1,
            WriteAll = 2,
        }

        public class Resource
        {
            public Urn ResourceId { get; set; }
            public Access UserAccess { get; set; }
            public DateTime CreatedAt { get; set; }
            public Link SelfLink { get; set; }
            public Error LastError { get; set; }
            public IPAddress HostAddress { get; set; }
        }

        [Fact]
        public void SettingsWriteDashedNamesAndTheApiFormatsAndReadThemBack()
        {
            var settings = JsonSettingsProvider.GetSettings();
            var resource = new Resource
            {
                ResourceId = new Urn("urn:resource:1"),
                UserAccess = Access.ReadOnly | Access.WriteAll,
                CreatedAt = new DateTime(2024, 3, 5, 14, 7, 9, DateTimeKind.Utc),
                SelfLink = new Link(new Uri("http://127.0.0.1/r/1"), "self", null, null, null, false),
                LastError = new Error(new Urn("urn:error:busy"), HttpStatusCode.ServiceUnavailable, "busy"),
                HostAddress = IPAddress.Parse("127.0.0.1"),
            };

            var json = JsonConvert.SerializeObject(resource, settings);
            var tree = JObject.Parse(json);
            var copy = JsonConvert.DeserializeObject<Resource>(json, settings);

            Assert.Equal("urn:resource:1", (string)tree["resource-id"]);
            // Both set flags appear as dashed member names in one string, separated by a space.
            Assert.Equal("read-only write-all", (string)tree["user-access"]);
            // The error's status code is written as the number 503, not as an enum name.
            Assert.Equal(503, (int)tree["last-error"]["status-code"]);
            Assert.Equal("self", (string)tree["self-link"]["rel"]);
            Assert.Equal(resource.ResourceId, copy.ResourceId);
            Assert.Equal(resource.UserAccess, copy.UserAccess);
            // ToUniversalTime makes the check independent of whichever DateTimeKind the reader
            // assigns.
            Assert.Equal(resource.CreatedAt, copy.CreatedAt.ToUniversalTime());
            Assert.Equal(resource.SelfLink.Href, copy.SelfLink.Href);
            Assert.Equal("busy", copy.LastError.Message);
            Assert.Equal(HttpStatusCode.ServiceUnavailable, copy.LastError.StatusCode);
            Assert.Equal(resource.HostAddress, copy.HostAddress);
        }

        [Fact]
        public void EnumsReadAsObjectsAndLinksWithoutHrefAreReadBack()
        {
            var settings = JsonSettingsProvider.GetSettings();

            var access = JsonConvert.DeserializeObject("\"write-all\"", typeof(Access), settings);
            // A link with a null href is written and read back with the same settings, so a
            // missing href must survive both directions.
            var link = JsonConvert.DeserializeObject<Link>(JsonConvert.SerializeObject(new Link(null, "next", null, null, null, false), settings), settings);

            Assert.Equal(Access.WriteAll, access);
            Assert.Null(link.Href);
            Assert.Equal("next", link.Rel);
        }

        [Fact]
        public void UnderscoredStyleNamesPropertiesWithUnderscores()
        {
            var settings = JsonSettingsProvider.GetSettings(fieldResolvingStyle: FieldResolvingStyle.Underscored);

            var json = JsonConvert.SerializeObject(new Resource { UserAccess = Access.None }, settings);

            // Only property names switch to underscores; the enum value is still a lower-case
            // word.
            Assert.Contains("\"user_access\":\"none\"", json);
        }
    }
}
