using System.Collections.Generic;

namespace System.Collections.Specialized
{
    /// <summary>
    /// Extension helpers for StringDictionary: an ordered, case-sensitive comparison and bulk
    /// adding from pairs or another dictionary.
    /// </summary>
    public static class StringDictionaryExtender
    {
        /// <summary>
        ///     Проверяет равенство <see cref="StringDictionary" />.
        ///     ВНИМАНИЕ: осуществляет регистрозависимое сравнение ключей и значений, учитывает нулевые ссылочные типы.
        ///     Следует учитывать, что сравнение ведётся по шаблону <see cref="object" />.<see cref="object.Equals(object)" />.
        /// </summary>
        /// <param name="dic1"> Правый список </param>
        /// <param name="dic2"> Левый список </param>
        /// <returns> true, если параметры ссылаются на один объект или коллекции равны </returns>
        public static bool SetEquals(this StringDictionary dic1, StringDictionary dic2)
        {
            // ок, если одинаковые
            if(dic1 == dic2) return true;

            // плохо, если одна из ссылок нулевая или счетчики не равны
            if(null == dic1 || null == dic2 || dic1.Count != dic2.Count)
                return false;

            // поиск хоть некоторого различия
            foreach(string key in dic1.Keys)
                if(!dic2.ContainsKey(key) || dic2[key] != dic1[key])
                    return false;

            // Equal counts plus every key of dic1 found with an equal value in dic2 means the
            // dictionaries match.
            return true; // все нашлось
        }

        /// <summary>
        ///     Добавляет словарь <see cref="IEnumerable{T}" /> из <see cref="KeyValuePair{TKey,TValue}" /> в <see cref="StringDictionary" />.
        /// </summary>
        /// <param name="target"> Целевая последовательность типа <see cref="StringDictionary" />. </param>
        /// <param name="source"> Добавляемая последовательность типа <see cref="IEnumerable{T}" />из <see cref="KeyValuePair{TKey,TValue}" />. </param>
        public static void Add(this StringDictionary target, IEnumerable<KeyValuePair<string, string>> source)
        {
            // Both arguments are checked before anything is added, so a null argument leaves the
            // target unchanged.
            if(null == target) throw new ArgumentNullException("target");
            if(null == source) throw new ArgumentNullException("source");
            // StringDictionary.Add throws on a key already present, so a duplicate key stops the
            // copy part-way and keeps the pairs already added.
            foreach(KeyValuePair<string, string> pair in source)
                target.Add(pair.Key, pair.Value);
        }

        /// <summary>
        ///     Добавляет <see cref="StringDictionary" /> в <see cref="StringDictionary" />.
        /// </summary>
        /// <param name="target"> Целевой объект типа <see cref="StringDictionary" />. </param>
        /// <param name="source"> Добавляемый объект типа <see cref="StringDictionary" />. </param>
        public static void Add(this StringDictionary target, StringDictionary source)
        {
            if(null == target) throw new ArgumentNullException("target");
            if(null == source) throw new ArgumentNullException("source");
            // A duplicate key stops the copy at that entry; entries copied before it stay in the
            // target.
            foreach(DictionaryEntry pair in source)
                target.Add((string)pair.Key, (string)pair.Value);
        }
    }
}
