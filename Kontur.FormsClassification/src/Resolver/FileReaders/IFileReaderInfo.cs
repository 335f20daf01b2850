using System.Text;

namespace Kontur.FormsClassification.Resolver.FileReaders
{
    /// <summary>
    ///     Предоставляет через абстракцию необходимую информацию о виде классификации и
    ///     способе чтения из резолвера.
    /// </summary>
    internal interface IFileReaderInfo
    {
        /// <summary>
        /// The encoding the reader estimated for the file.
        /// </summary>
        Encoding EstimatedEncoding { get; }
        /// <summary>
        /// The encoding declared in the XML declaration, which can differ from EstimatedEncoding.
        /// </summary>
        Encoding XmlDeclarationEncoding { get; }
        ReaderType ReaderType { get; }
    }

    /// <summary>
    ///     Предоставляет через абстракцию интерфейс взаимодействия резолвера
    /// </summary>
    /// <typeparam name="TProperties">Класс для хранения свойств</typeparam>
    internal interface IFileReader<out TProperties>
    {
        /// <summary>
        /// Covariant, so a reader of a derived properties type can be used as a reader of its base
        /// type.
        /// </summary>
        TProperties ReadAllProperties();
    }

    /// <summary>
    /// Kind of file reader used.
    /// </summary>
    internal enum ReaderType
    {
        XmlFileReader,
        Format3TxtFileReader,
        StringsTxtFileReader
    }

    /// <summary>
    /// Names of reader groups.
    /// </summary>
    internal static class ReadersGroupsNames
    {
        /// <summary>
        ///     Все TXT кроме строковиков
        /// </summary>
        public const string DefaultGroup = "default";

        /// <summary>
        ///     Строковики
        /// </summary>
        public const string StringsTxtGroup = "stringstxt";
    }
}
