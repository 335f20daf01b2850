/*
 * Turns the first whole-word, case-insensitive occurrence of a phrase in a LinkLabel's text into a
 * link to the given URI. It throws if the label text, the phrase or the URI is empty, or if the
 * phrase does not occur.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Extensions
{
    public static class LinkLabelExtensions
    {
        public static void AddLink([NotNull] this LinkLabel linkLabel, [NotNull] string linkText, [NotNull] string uri)
        {
            if (linkLabel == null)
                throw new ArgumentNullException(nameof(linkLabel));
            if (string.IsNullOrEmpty(linkLabel.Text))
                throw new ArgumentException("value can't be null or empty", nameof(linkLabel.Text));
            if (string.IsNullOrEmpty(linkText))
                throw new ArgumentException("value can't be null or empty", nameof(linkText));
            if (string.IsNullOrEmpty(uri))
                throw new ArgumentException("value can't be null or empty", nameof(uri));
            // The phrase is escaped and bounded by word boundaries, so "car" does not match inside
            // "scarf". For example, text "Open the Help page" with phrase "help" matches at index
            // 9.
            var match = Regex.Match(linkLabel.Text, "\\b" + Regex.Escape(linkText) + "\\b", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.CultureInvariant);
            if (!match.Success)
                throw new ApplicationException("Не смогли найти в тексте фразу, необходимую для создания ссылки.");
            // The link length is taken from linkText, so in the example above a link of 4
            // characters starts at index 9; later matches are ignored.
            linkLabel.Links.Add(match.Index, linkText.Length, uri);
        }
    }
}
