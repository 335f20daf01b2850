/*
 * Wraps the ordered list of tokens that make up one path; the list is stored as given.
 */
using System.Collections.Generic;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal class PathInfo
    {
        public PathInfo(List<TokenInfo> tokens)
        {
            Tokens = tokens;
        }

        public List<TokenInfo> Tokens { get; }
    }
}
