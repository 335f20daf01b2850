using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Kontur.Api.Models;

namespace Reporting.Api.Client.Kontur.Api.Models
{
	[PublicAPI]
	public static class LinkExtensions
	{
		/// <summary>
		/// Convert link to self link (self)
		/// </summary>
		[NotNull]
		public static Link ToSelf([NotNull] this Link link)
		{
			return link.ToRel("self");
		}

		/// <summary>
		/// Convert link to specified Rel
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="link"/> is <c>null</c>.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="rel"/> is <c>null</c>.</exception>
		[NotNull]
		public static Link ToRel([NotNull] this Link link, [NotNull] string rel)
		{
			// ToRel copies every field except Rel into a new Link, so the source link is never
			// changed.
			if (link == null)
			{
				throw new ArgumentNullException("link");
			}
			if (rel == null)
			{
				throw new ArgumentNullException("rel");
			}
			return new Link(link.Href, rel, link.Name, link.Title, link.Profile, link.Templated);
		}

		/// <summary>
		/// Create self link (self)
		/// </summary>
		[NotNull]
		public static Link ToSelfLink([NotNull] this Uri uri)
		{
			return uri.ToLink("self");
		}

		/// <summary>
		/// Create link
		/// </summary>
		[NotNull]
		public static Link ToLink([NotNull] this Uri uri, [NotNull] string rel,
			[CanBeNull] string name = null, [CanBeNull] string title = null, [CanBeNull] string profile = null, bool templated = false)
		{
			return new Link(uri, rel, name, title, profile, templated);
		}

		/// <summary>
		/// Get href by rel and name
		/// Throws exception id nothing found
		/// </summary>
		[NotNull]
		public static Uri GetUri([CanBeNull] this IEnumerable<Link> links, [NotNull] string rel, [CanBeNull] string name = null)
		{
			return links.GetLink(rel, name).Href;
		}

		/// <summary>
		/// Gets a link with the specified name. Returns <c>null</c> if link not found
		/// </summary>
		[CanBeNull]
		public static Uri TryGetUri([CanBeNull] this IEnumerable<Link> links, [NotNull] string rel, [CanBeNull] string name = null)
		{
			// Returns null both when links is null and when no link matches.
			return links.TryGetLink(rel, name)?.Href;
		}

		/// <summary>
		/// Gets a link with the specified name. Throws an exception if link not found
		/// </summary>
		[NotNull]
		public static Link GetLink([CanBeNull] this IEnumerable<Link> links, [NotNull] string rel, [CanBeNull] string name = null)
		{
			// GetLink throws LinkNotFoundException when links is null or no link matches rel (and
			// name, if given), so the returned link is never null.
			Link link = null;
			if (links == null || !links.TryGetLink(rel, name, out link))
				ThrowNotFoundException(rel, name);
			return link;
		}

		/// <summary>
		/// Same result as Contains; it only gives the check a second name.
		/// </summary>
		public static bool Has([CanBeNull] this IEnumerable<Link> links, [NotNull] string rel, [CanBeNull] string name = null)
		{
			return links.Contains(rel, name);
		}

		/// <summary>
		/// Gets a link with the specified name. Returns <c>false</c> if link not found
		/// </summary>
		public static bool Contains([CanBeNull] this IEnumerable<Link> links, [NotNull] string rel, [CanBeNull] string name = null)
		{
			return links.TryGetLink(rel, name) != null;
		}

		/// <summary>
		/// Gets specified link. Returns <c>false</c> if link not found
		/// </summary>
		public static bool TryGetLink([CanBeNull] this IEnumerable<Link> links, [NotNull] string rel, out Link link)
		{
			return links.TryGetLink(rel, null, out link);
		}

		/// <summary>
		/// Gets specified by name link. Returns <c>false</c> if link not found
		/// </summary>
		public static bool TryGetLink([CanBeNull] this IEnumerable<Link> links, [NotNull] string rel, string name, out Link link)
		{
			// A null list counts as not found rather than throwing.
			if (links == null)
			{
				link = null;
				return false;
			}

			foreach (var item in links)
			{
				// A null name matches any name; the first link with the given rel and a matching
				// name wins, so duplicate rels resolve in list order.
				if (item.Rel != rel || name != null && item.Name != name)
					continue;
				link = item;
				return true;
			}

			link = null;
			return false;
		}

		/// <summary>
		/// Same matching as the out-parameter overload; returns null instead of false, and null for
		/// a null links list.
		/// </summary>
		[CanBeNull]
		public static Link TryGetLink([CanBeNull] this IEnumerable<Link> links, [NotNull] string rel, [CanBeNull] string name = null)
		{
			if (links == null)
				return null;
			return links
				.Where(item => item.Rel == rel)
				.FirstOrDefault(item => name == null || item.Name == name);
		}

		private static void ThrowNotFoundException([NotNull] string rel, [CanBeNull] string name)
		{
			// The message names the link name only when one was asked for.
			throw new LinkNotFoundException(name == null
				? $"Link by rel '{rel}' is not found."
				: $"Link by rel '{rel}' and name '{name}' is not found.");
		}
	}
}
