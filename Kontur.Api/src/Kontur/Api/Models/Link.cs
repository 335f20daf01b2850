using System;

namespace Kontur.Api.Models
{
    /// <summary>
    /// A hypermedia link (hal+json): where it points and its relation to the resource holding it.
    /// </summary>
    public sealed class Link
    {
        public Link(Uri href, string rel, string name, string title, string profile, bool templated)
        {
            Href = href;
            Rel = rel;
            Name = name;
            Title = title;
            Profile = profile;
            Templated = templated;
        }

        public Uri Href { get; }

        public string Rel { get; }

        public string Name { get; }

        public string Title { get; }

        public string Profile { get; }

        public bool Templated { get; }
    }
}
