using System;
using System.Linq;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.ServiceDescriptions;

namespace Kontur.LandaNex.Api.Client
{
    /// <summary>
    /// Base of the sub-clients: finds the root of their API version in the service description (once, by the
    /// cached getter) and builds routes below it from escaped path segments and query arguments.
    /// </summary>
    public abstract class ApiClientBase
    {
        protected ApiClientBase([NotNull] string versionRelation, [NotNull] IServiceDescriptionUriGetter uriGetter, [NotNull] IApiClientProxy clientProxy)
        {
            this.versionRelation = versionRelation ?? throw new ArgumentNullException(nameof(versionRelation));
            this.uriGetter = uriGetter ?? throw new ArgumentNullException(nameof(uriGetter));
            ClientProxy = clientProxy ?? throw new ArgumentNullException(nameof(clientProxy));
        }

        [NotNull]
        protected IApiClientProxy ClientProxy { get; }

        /// <summary>
        /// {version root}/{segment}/{segment}...; segments are written with ToString (Guids in "D" form) and escaped.
        /// </summary>
        [NotNull]
        protected Uri Route([NotNull] params object[] segments)
        {
            var root = uriGetter.Get(versionRelation).AbsoluteUri.TrimEnd('/');
            return new Uri(root + "/" + string.Join("/", segments.Select(x => Uri.EscapeDataString(x.ToString()))));
        }

        /// <summary>
        /// Adds name=value pairs to the query; a pair whose value is null is left out.
        /// </summary>
        [NotNull]
        protected static Uri WithQuery([NotNull] Uri uri, [NotNull] params (string Name, string Value)[] args)
        {
            var query = string.Join("&", args.Where(x => x.Value != null).Select(x => Uri.EscapeDataString(x.Name) + "=" + Uri.EscapeDataString(x.Value)));
            return query.Length == 0 ? uri : new Uri(uri.AbsoluteUri + (string.IsNullOrEmpty(uri.Query) ? "?" : "&") + query);
        }

        private readonly string versionRelation;
        private readonly IServiceDescriptionUriGetter uriGetter;
    }
}
