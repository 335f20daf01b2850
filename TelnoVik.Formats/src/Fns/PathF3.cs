namespace TelnoVik.Formats.Fns
{
    /// <summary>
    /// Requisites of the securities-deal participant (СвПрУчЦБ), read with IRequisitesReader.Read.
    /// </summary>
    public static class PathF3
    {
        public const string NameOrgPrCB = "СвПрУчЦБ@НаимОрг";
        public const string KppPrCB = "СвПрУчЦБ@КПП";
    }
}
