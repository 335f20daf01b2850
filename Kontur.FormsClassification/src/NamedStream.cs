using System.IO;
using JetBrains.Annotations;

namespace Kontur.FormsClassification
{
    /// <summary>
    /// Объект, описывающий Stream с именем.
    /// </summary>
    public class NamedStream
    {
        private string fileName;
        public Stream Stream { get; set; }

        /// <summary>
        /// Краткое описание, как правило имя файла
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Имя файла.
        /// Свойство <see cref="Name"/> не следует использовать вместо этого, потому что
        /// оно, как правило, несет в себе более короткое описание
        /// </summary>
        [CanBeNull]
        public string FileName
        {
            // Falls back to Name when no file name was set, so it is null only when both are.
            get => this.fileName ?? this.Name;
            set => this.fileName = value;
        }
    }
}
