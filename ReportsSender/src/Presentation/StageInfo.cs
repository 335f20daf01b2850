namespace TelnoVik.GARLENOR.ReportsSender.Presentation
{
    /// <summary>
    /// A stage node of a docflow tree: its number in the docflow and its name.
    /// </summary>
    public class StageInfo
    {
        public StageInfo(int stageNumber, [NotNull] string name)
        {
            StageNumber = stageNumber;
            Name = name;
        }

        public int StageNumber { get; }

        [NotNull]
        public string Name { get; }
    }
}
