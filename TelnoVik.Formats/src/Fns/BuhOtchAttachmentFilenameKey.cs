namespace TelnoVik.Formats.Fns
{
    /// <summary>
    /// Keys under which the file names of the accounting statements' attachments are stored.
    /// </summary>
    public static class BuhOtchAttachmentFilenameKey
    {
        public const string ExplanatoryNote = "FilenamePZ";
        public const string AuditReport = "FilenameAZ";
        public const string AuditingUnionsStatement = "FilenameZSHP";
        public const string Annotation = "FilenameAnnotation";
        public const string EquityChange = "FilenameEquityChange";
        public const string CashFlow = "FilenameCashFlow";
        public const string Clarification = "FilenameClarification";
        public const string MeansForActivities = "FilenameMeansForActivities";
    }
}
