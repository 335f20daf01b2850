/*
 * Works on slash-separated paths, where the last token names an attribute when it starts with "@".
 * Example: "a/b/@c" is an attribute path, its element path is "a/b" and its attribute name is "c".
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers
{

    public static class PathHelper
    {
        public static bool IsAttribute(string path)
        {
            return SplitPath(path).Last().StartsWith("@");
        }

        public static string[] SplitPath(string path)
        {
            return path.Split('/').ToArray();
        }

        public static string JoinPath(IEnumerable<string> tokens)
        {
            return string.Join("/", tokens.ToArray());
        }

        public static string GetPathToElement(string path)
        {
            var tokens = SplitPath(path);
            // A single-token path yields an empty string.
            var path_to_element = tokens.Take(tokens.Length - 1);
            return JoinPath(path_to_element);
        }

        public static string GetAttributeName(string path)
        {
            // Without "@", LastIndexOf returns -1, so the whole path is returned.
            int index = path.LastIndexOf('@');
            return path.Substring(index + 1);
        }
    }
}
