namespace TelnoVik.GARLENOR.ReportsSender.Presentation
{
    /// <summary>
    /// How docflows of one type are shown.
    /// </summary>
    public class DCPresentation
    {
        public DCPresentation([NotNull] DCViewPresentation dcViewPresentation)
        {
            DcViewPresentation = dcViewPresentation;
        }

        [NotNull]
        public DCViewPresentation DcViewPresentation { get; }
    }
}
