using System;
using Kontur.FormsClassification.Exceptions;

namespace Kontur.FormsClassification.Tools
{
    /// <summary>
    /// Вспомогательный класс для работы с кодами 
    /// групп, форматов и вариантов форм.
    /// </summary>
    public static class IdHelperCore
    {
        /// <summary>
        /// Коэффициент равный количеству вариантов у формата.
        /// </summary>
        public const int VariantDim = 100;

        /// <summary>
        /// Коэффициент равный количеству форматов в группе форм. 
        /// </summary>
        public const int FormatDim  = 1000;

        /// <summary>
        /// Минимальное возможное значение кода группы, формата и варианта формы.
        /// </summary>
        private const int minGFValue = 100100;
        
        /// <summary>
        /// Минимальное возможное значение кода формы.
        /// </summary>
        private const int minValue = 100101;

        /// <summary>
        /// Вычислить код формы по ее группе, формату и варианту.
        /// </summary>
        public static int GetId(int groupId, int formatId, int variantId)
        {
            if (variantId >= VariantDim || formatId >= FormatDim || groupId <= 0 || formatId <= 0 || variantId <= 0)
                throw new ArgumentException("Недопустимое значение параметра groupId, formatId или variantId.");
            return (100000 * groupId) + (VariantDim * (formatId)) + variantId;
        }

        /// <summary>
        /// Вычислить код формата формы по ее группе и формату.
        /// </summary>
        internal static int GetId(int groupId, int formatId)
        {
            if (formatId >= FormatDim || groupId <= 0 || formatId <= 0)
                throw new ArgumentException("Недопустимое значение параметра groupId или formatId.");
            return (100000 * groupId) + (VariantDim * formatId);
        }

        /// <summary>
        /// Выделяет инвормацию о группе из кода формы.
        /// </summary>
        public static int GetGroupId(this int id)
        {
            CheckFormatId(id);
            return (id / FormatDim) / VariantDim;
        }

        /// <summary>
        /// Выделяет инвормацию о формате из кода формы.
        /// </summary>
        public static int GetFormatId(this int id)
        {
            CheckFormatId(id);
            return (id / VariantDim) % FormatDim;
        }

        /// <summary>
        /// Выделяет инвормацию о варианте из кода формы.
        /// </summary>
        public static int GetVariantId(this int id)
        {
            CheckId(id);
            return id % VariantDim;
        }

        /// <summary>
        /// Проверить корректность кода формы
        /// (код формы не может быть меньше {minValue}.)
        /// </summary>
        /// <param name="gfv">Проверяемый код формы.</param>
        public static void CheckId(int gfv)
        {
            if (IncorrectGFV(gfv))
                throw new InvalidGFVException(gfv, $"Идентификатор формы не может быть меньше {minValue}.");
        }

        /// <summary>
        /// Проверить корректность кода формы
        /// (код формы не может быть меньше {minGFValue}.)
        /// </summary>
        /// <param name="id">Проверяемый код формы.</param>
        public static void CheckFormatId(int id)
        {
            if (IncorrectGF(id))
                throw new InvalidGFVException(id, $"Идентификатор формы не может быть меньше {minGFValue}.");
        }

        /// <summary>
        /// Проверка — является ли код формы некорректным.
        /// </summary>
        /// <param name="id">Проверяемый код формы.</param>
        public static bool IncorrectGFV(int id)
        {
            return id < minValue;
        }

        /// <summary>
        /// Проверка — является ли код группы/формата формы некорректным.
        /// </summary>
        /// <param name="id">Проверяемый код формы.</param>
        public static bool IncorrectGF(int id)
        {
            return id < minGFValue;
        }
                
        /// <summary>
        /// Вычисление кода формы по строке.
        /// </summary>
        /// <param name="gfvString">Преобразуемая строка.</param>
        /// <param name="classification">Классификатор форм.</param>
        /// <exception cref="UnknownGFVException">Ошибка при неизвестном значения кода формы.</exception>
        public static int ParseGFV(string gfvString, IClassification classification)
        {
            if (!TryParseGFV(gfvString, out int gfv, classification))
                throw new UnknownGFVException(gfvString);
            return gfv;
        }

        /// <summary>
        /// Возвращает true и вычисленное (без остатка)
        /// значение кода формы,
        /// если преобразование выполнится успешно,
        /// или false — в случае неверного формата строки.
        /// </summary>
        /// <param name="gfvString">Преобразуемая строка.</param>
        /// <param name="gfv">Результат преобразования.</param>
        /// <param name="classification">Классификатор форм.</param>
        /// <returns>
        /// true - если строка представляет корректное значение кода формы;
        /// false - в противном случае.
        /// </returns>
        public static bool TryParseGFV(string gfvString, out int gfv, IClassification classification)
        {
            int.TryParse(gfvString, out gfv);
            if (IncorrectGFV(gfv))
                return false;
            // ReSharper disable once UnusedVariable
            var form = classification.GetForm(gfv);
            return true;
        }

        /// <summary>
        /// Вычислить код группы и формата формы по ее коду.
        /// </summary>
        /// <param name="gfv">Код формы.</param>
        public static int GetGF(this int gfv) { return (gfv / VariantDim) * VariantDim; }
        
        /// <summary>
        /// Вычислить код группы формы по ее коду.
        /// </summary>
        /// <param name="gfv">Код формы.</param>
        public static int GetG(int gfv) { return (gfv / VariantDim / FormatDim) * VariantDim * FormatDim; }
        
    }
}
