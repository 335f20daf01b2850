using System;
using System.Linq;

namespace Reporting.Api.Models.Extensions
{
    /// <summary>
    /// Extension-методы для работы с адресами сервисов
    /// </summary>
    public static class UriExtensions
    {
        /// <summary>
        /// Добавляет к адресу заданный относительный путь
        /// </summary>
        public static Uri AppendPath(this Uri uri, params string[] paths)
        {
            // The builder copies the explicit port; resetting it to -1 for a default port keeps
            // ":443" or ":80" out of the result.
            var uriBuilder = new UriBuilder(uri);
            if (uriBuilder.Uri.IsDefaultPort)
                uriBuilder.Port = -1;
            // Each segment is joined with exactly one slash: base "/api/" plus "/errors" gives
            // "/api/errors".
            var path = paths.Aggregate(uriBuilder.Path, (current, path1) => current.TrimEnd('/') + @"/" + path1.TrimStart('/'));
            uriBuilder.Path = path;
            return uriBuilder.Uri;
        }

        /// <summary>
        /// Получить адрес относительно <see cref="baseUri"/>. Учитывает часть адреса после последнего "/"
        /// </summary>
        /// <param name="keepQueryString">Добавлять ли строку запроса из <see cref="baseUri"/> в результат</param>
        public static Uri GetResourceUri(this Uri baseUri, string resource, bool keepQueryString = true)
        {
            var query = string.IsNullOrEmpty(baseUri.Query) ? null : baseUri.Query;

            // The query is cut off so the slash check and the relative resolution see only the
            // path.
            var baseAbsoluteUri = query == null ? baseUri.AbsoluteUri : baseUri.AbsoluteUri.Substring(0, baseUri.AbsoluteUri.LastIndexOf(query));
            var totalBaseUri = baseAbsoluteUri.EndsWith("/") ? baseUri : new Uri(baseAbsoluteUri + "/");

            // The query is appended to the resource string, so it follows the resource path in the
            // result.
            return keepQueryString ? new Uri(totalBaseUri, resource + query) : new Uri(totalBaseUri, resource);
        }
    }
}
