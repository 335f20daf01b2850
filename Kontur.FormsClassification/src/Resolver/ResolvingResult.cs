using System.Text;

namespace Kontur.FormsClassification.Resolver
{
    /// <summary>
    /// Результат распознавания документа. Кодировка является
    /// необходимым техническим компонентом для xslt трансформаций.
    /// </summary>
    public class ResolvingResult
    {
        /// <summary>
        /// Both encodings come from the reader that found the form. The base reader reports the
        /// same encoding for both unless a subclass overrides one.
        /// </summary>
        public ResolvingResult(
            Form form, Encoding estimatedEncoding, Encoding xmlDeclarationEncoding)
        {
            Form = form;
            EstimatedEncoding = estimatedEncoding;
            XmlDeclarationEncoding = xmlDeclarationEncoding;
        }

        /// <summary>
        /// Результат распознавания — объект формы.
        /// </summary>
        public Form Form { get; }
        
        /// <summary>
        /// Опережающая оценка кодировки на этапе обнаружения (BOM).
        /// </summary>
        public Encoding EstimatedEncoding { get; }
        
        /// <summary>
        /// Кодировка, указанная в объявлении (например, XML).
        /// </summary>
        public Encoding XmlDeclarationEncoding { get; }
    }
}
