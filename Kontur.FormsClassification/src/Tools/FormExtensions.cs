using System;
using Kontur.FormsClassification.Core.Tools.Sizes;

namespace Kontur.FormsClassification.Tools
{
    /// <summary>
    /// Провайдер данных для доступа к свойствам, о которых Classification ничего не знает
    /// </summary>
    public static class FormExtensions
    {
        /// <summary>
        /// Возвращает значение параметра объекта формы с именем <paramref name="propertyName"/>,
        /// распозноавнное как конкретное булево значение (true, false, 0, 1) 
        /// </summary>
        /// <param name="form">Форма</param>
        /// <param name="propertyName">Имя испрашиваемого параметра</param>
        public static bool? GetBoolAttribute(this Form form, string propertyName)
        {
            // Returns null both when the property is missing and when its value is not recognized.
            // "true" and "false" ignore case. No value is trimmed, so " 1" gives null.
            if (form.Properties.TryGetValue(propertyName, out var attribute))
            {
                if (string.Equals(attribute, "true", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(attribute, "1", StringComparison.OrdinalIgnoreCase))
                    return true;
                if (string.Equals(attribute, "false", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(attribute, "0", StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return null;
        }
        
        /// <summary>
        /// Возвращает значение параметра объекта формы с именем <paramref name="propertyName"/>,
        /// распозноавнное как int (десятичное)
        /// </summary>
        /// <param name="form">Форма</param>
        /// <param name="propertyName">Имя испрашиваемого параметра</param>
        public static int? GetIntAttribute(this Form form, string propertyName)
        {
            if (form.Properties.TryGetValue(propertyName, out var attribute))
            {
                // Non-numeric values and values outside the int range give null. Parsing uses the
                // current culture.
                if (int.TryParse(attribute, out var result))
                    return result;
            }
            return null;
        }

        /// <summary>
        /// Возвращает значение параметра объекта формы с именем <paramref name="propertyName"/>,
        /// распозноавнное как значение перечисления (не чувствительно к регистру)
        /// </summary>
        /// <typeparam name="T">Перечисление (например, <see cref="CheckFormat"/>)</typeparam>
        /// <param name="form">Форма</param>
        /// <param name="propertyName">Имя испрашиваемого параметра</param>
        public static T? GetEnumAttribute<T>(this Form form, string propertyName) where T : struct
        {
            if (form.Properties.TryGetValue(propertyName, out var attribute))
            {
                // Enum.TryParse also accepts numeric strings and comma-separated names, so a
                // result may be a number not defined in T.
                if (Enum.TryParse<T>(attribute, true, out var result))
                    return result;
            }
            return null;
        }
        
        /// <summary>
        /// Возвращает значение параметра объекта формы с именем <paramref name="propertyName"/>,
        /// распознанное как строка, содержащая элементы, разделенные пробелом, запятой, точкой с запятой или вертикальной чёрточкой,
        /// распознается как массив строк.
        /// </summary>
        /// <param name="form">Форма.</param>
        /// <param name="propertyName">Имя предусмотренного свойства формы.</param>
        public static string[] GetArrayAttribute(this Form form, string propertyName)
        {
            // Empty entries are dropped, so "a, b;;c" gives ["a","b","c"]. A missing property
            // gives an empty array, not null.
            return form.Properties.TryGetValue(propertyName, out var attribute)
                ? attribute.Split(new[] { ' ', ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries)
                : new string[0];
        }

        /// <summary>
        /// Получает значение атрибута <paramref name="propertyName"/> в байтах
        /// </summary>
        /// <param name="form"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static long? GetSizeAttribute(this Form form, string propertyName)
        {
            // Returns null when the property is missing or DataSize cannot parse it.
            return form.Properties.TryGetValue(propertyName, out var attribute) &&
                   DataSize.TryParse(attribute, out var size)
                ? size.Bytes
                : (long?) null;
        }
    }
}
