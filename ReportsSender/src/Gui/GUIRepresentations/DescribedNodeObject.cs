namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
    /// <summary>
    /// A node below the selected one in a docflow tree: what it stands for, its text and its level.
    /// </summary>
    public class DescribedNodeObject
    {
        public DescribedNodeObject([CanBeNull] object nodeObject, [CanBeNull] string text, int level)
        {
            NodeObject = nodeObject;
            Text = text;
            Level = level;
        }

        [CanBeNull]
        public object NodeObject { get; }

        [CanBeNull]
        public string Text { get; }

        public int Level { get; }
    }
}
