namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    /// <summary>
    /// One path step: its name and the filter on it, or null.
    /// </summary>
    internal class TokenInfo
    {
        public TokenInfo(string tokenName, FilterInfo filterInfo)
        {
            TokenName = tokenName;
            FilterInfo = filterInfo;
        }

        public string TokenName { get; }
        public FilterInfo FilterInfo { get; }
    }
}
