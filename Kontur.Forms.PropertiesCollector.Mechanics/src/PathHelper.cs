using System.Collections.Generic;
using System.Linq;
using Kontur.Forms.PropertiesCollector.Mechanics.Parse.Grammar.Path;

namespace Kontur.Forms.PropertiesCollector.Mechanics
{
    /// <summary>
    /// Вспомогательный класс для работы с обычными, множественными и кратными путями.
    /// </summary>
    public static class PathHelper
    {
        /// <summary>
        /// Возвращает приставку, по которой можно определить, что относится к множественному пути, а что - нет.
        /// Например, результатом работы для значения "/data/node/REGNUM*/NAME/LEX" станет значение "/data/node/REGNUM*".
        /// </summary>
        /// <param name="path">Путь, по которому определяем, множественный ли он.</param>
        /// <returns>Приставка, соответствующая работе структуры, если ее нет - корень.</returns>
        public static string GetMultiplePrefix(string path)
        {
            int index = path.LastIndexOf('*') + 1;
            return index > 0 ? path.Substring(0, index) : "/";
        }

        /// <summary>
        /// Возвращает префикс, который необходим для сравнения множественных путей без учета элементов, определяющих сущность.
        /// </summary>
        /// <param name="path">Путь, для которого получаем префикс.</param>
        /// <returns>Префикс пути.</returns>
        public static string GetMultiplePrefixWithoutFilters(string path)
        {
            // Null or empty paths map to the root, matching GetMultiplePrefix for paths without
            // '*'.
            if (string.IsNullOrEmpty(path))
                return "/";

            var elementTokens = new SlashPathTokenizer()
                .Tokenize(path)
                .OfType<ElementToken>()
                .ToList();

            var result = new List<string> { "" };
            // Is -1 when no element is multiple, so the loop does not run and the result is the root.
            var lastMultipleIndex = elementTokens.FindLastIndex(t => t.IsMultiple);

            for (int i = 0; i <= lastMultipleIndex; i++)
            {
                result.Add(elementTokens[i].Value);
                if (elementTokens[i].IsMultiple)
                    result.Add("*");
            }

            return lastMultipleIndex < 0 ? "/" : string.Join("/", result);
        }
    }
}
