namespace TelnoVik.Formats.Fns
{
    /// <summary>
    /// The bank's requisites in the VAT return attachment (form 115900), read with
    /// IRequisitesReader.Read.
    /// </summary>
    public static class Nds1151001AttachmentPath
    {
        public const string BankInn = "ИННБанк";
        public const string BankKpp = "КППБанк";
        public const string BankName = "СвБанк@НаимБанк";
    }
}
