using System.Collections.Generic;
using System.Linq;

namespace Kontur.FormsClassification.Resolver.FileReaders
{
    /// <summary>
    /// Класс - mapping категорий с необходимым списком ридеров.
    /// Находит объединение ридеров для категорий всех поисковиков, определенного формата.
    /// </summary>
    internal static class ReadersMapping
    {
        /// <summary>
        /// Список категорий с необходимыми в них ридерами. 
        /// </summary>
        private static readonly Dictionary<string, HashSet<ReaderType>> readersGroupsDict = new Dictionary<string, HashSet<ReaderType>>
        {
            { "default", new HashSet<ReaderType> { ReaderType.XmlFileReader, ReaderType.Format3TxtFileReader} },
            { "stringstxt", new HashSet<ReaderType> { ReaderType.StringsTxtFileReader } }
        };

        /// <summary>
        /// Возвращает список ридеров, относящихся по категориям к категориям определенных поисковиков формата
        /// </summary>
        /// <param name="formFindersGroups">Список категорий, определенных поисковиков формата для просматриваемого файла</param>
        /// <returns>Список ридеров, относящихся по категориям к категориям определенных поисковиков формата</returns>
        internal static HashSet<ReaderType> GetAllPossibleReadersNames(params string[] formFindersGroups)
        {
            // Unknown group names are ignored rather than rejected.
            var list = new HashSet<ReaderType>();
            foreach (var key in formFindersGroups)
            {
                if (readersGroupsDict.ContainsKey(key))
                    foreach (var reader in readersGroupsDict[key])
                    {
                        list.Add(reader);
                    }
            }

            // With no known group, or with no groups passed, the result is a copy of the default
            // set. This keeps callers from mutating the shared static set.
            if (!list.Any()) return new HashSet<ReaderType>(readersGroupsDict["default"]);
            return list;
        }
    }
}
