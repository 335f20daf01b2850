namespace Kontur.FormsClassification
{
    /// <summary>
    /// How a form's content is stored; Plain866 sits between Xml and Unknown, so keep the explicit
    /// values when adding members.
    /// </summary>
    public enum ContentType
    {
        Xml = 0,
        Plain866 = 1,
        Unknown = 2,
        /// <summary>
        /// The form itself gives the tax office (MRI) code.
        /// </summary>
        Parametrised = 3
    }
}
