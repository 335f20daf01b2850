/*
 * Holds the string keys that name each kind of attachment file, one per purchase or sales book,
 * its additional variant, or invoice log. They are static fields rather than const, so callers
 * read their values at run time instead of compiling them in.
 */
namespace TelnoVik.Formats.Fns
{
    public static class NdsAttachmentFilenameKey
    {
        #region PurchaseBook

        public static string PurchaseBook = "FilenameKnigaPokup";

        public static string AdditionalPurchaseBook = "FilenameKnigaPokupDL";

        #endregion

        #region SalesBook

        public static string SalesBook = "FilenameKnigaProd";

        public static string AdditionalSalesBook = "FilenameKnigaProdDL";

        #endregion

        #region InvoiceLog

        public static string InvoiceLog = "FilenameSvedVistSF";

        #endregion

        #region ReceivedInvoiceLog

        public static string ReceivedInvoiceLog = "FilenameSvedPolSF";

        #endregion

        #region IssuedInvoice

        public static string PersonIssuedInvoice = "FilenameSvedSF173_5";

        #endregion
    }
}
