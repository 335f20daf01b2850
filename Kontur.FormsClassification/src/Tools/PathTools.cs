using System;
using System.IO;

namespace Kontur.FormsClassification.Tools
{
    /// <summary>
    /// Утилиты для работы с путями доступа.
    /// </summary>
    public class PathTools
    {
        /// <summary>
        /// Преобразовать внутренний относительный путь ресурса
        /// в физический абсолютный путь.
        /// </summary>
        /// <param name="resourcePath">Внутренний относительный путь ресурса.</param>
        public static string ConvertToAbsolute(string resourcePath)
        {
            // Environment variables are expanded first, so a variable that expands to a rooted
            // path is used as is. Other paths are combined with the application base directory.
            resourcePath = Environment.ExpandEnvironmentVariables(resourcePath);
            var root = Path.IsPathRooted(resourcePath)
                       ? resourcePath
                       : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, resourcePath);
            return root;
        }
    }
}
