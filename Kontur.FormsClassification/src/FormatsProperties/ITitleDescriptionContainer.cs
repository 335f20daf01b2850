namespace Kontur.FormsClassification.FormatsProperties
{
    /// <summary>
    /// Title descriptions, looked up by format gf or by form gfv.
    /// </summary>
    public interface ITitleDescriptionContainer
    {
        TitleDescription GetFormatTitleDescription(int gf);
        TitleDescription GetFormTitleDescription(int gfv);
    }
}
