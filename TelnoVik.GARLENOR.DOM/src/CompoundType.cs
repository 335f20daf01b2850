using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
    /// <summary>
    /// Составной тип значений.
    /// Содержит список из типов более простых.
    /// Значение соответствует составному типу, если оно соответствует хотя бы одному из типов, из которых составной состоит.
    /// Cловом, регулярное выражение, составное из регулярных вырежений, которые соответствуют его типам.
    /// </summary>
    public class CompoundType : DataType
    {
        /// <summary>
        /// Tolerance for treating two member Distance values as equal when choosing a member type.
        /// </summary>
        private const decimal precision = 0.0000001m;

        private readonly List<DataType> types = new List<DataType>();
        private readonly List<ErrorLevel> errorLevels = new List<ErrorLevel>();

        public CompoundType(SchemaTreeNode schemaTreeNode, TypesBase typesBase)
            : base(schemaTreeNode, true)
        {
            foreach (var childNode in schemaTreeNode.GetNodeList("type"))
            {
                var type = typesBase.GetType(childNode.GetAttribute("name"));
                types.Add(type);
                var childErrorLevel = childNode.GetAttribute("error_level");
                errorLevels.Add(childErrorLevel == "" ? type.ErrorLevel : ErrorLevel.Parse(childErrorLevel));
            }
        }

        /// <summary>
        /// Переводит значение, лежащее в идентефикаторе (Ident) в строковый вид. В зависимости от типа идентефикатора (см.Types.CreateIdent()) возвращает то, что лежит в Value, 
        /// либо то, что лежит в ExternalValue, Ссылка на документ возвращает свой URL (см. метод DOMDocImpl.GetURL()), Ссылка на узел возвращает свой XPath (см. метод DOMNode.GetXPath()).
        /// Пустое значение идентефикатора возвращает старое пустое значение, то, что было до нормализации (Ident.Trim).
        /// Если значение не соотвествует типу, то выкидывает исключение.
        /// </summary>
        public override string Object2String(object value)
        {
            // Picks the earliest member type whose distance equals the last member's distance,
            // within the set precision. With the base Distance always zero, this lands on type 0.
            var maxDistance = types[types.Count - 1].Distance(value);
            var typeNumber = types.Count - 1;
            while (typeNumber > 0 && Math.Abs(types[typeNumber - 1].Distance(value) - maxDistance) < precision)
                typeNumber--;
            return types[typeNumber].Object2String(value);
        }

        public override object String2Object(string value)
        {
            return types[FindAllowableTypeNumber(value).TypeNumber].String2Object(value);
        }

        /// <summary>
        /// Проверка строкового значения на соответствие составному типу.
        /// Ответ: true, если строковое значение соответствует хотя бы одному из типов, из которых составной состоит.
        /// </summary>
        public override CheckResult Check(string value)
        {
            // Only a match by the first member counts as plain success. A match by a later member,
            // or no match at all, returns the compound result, whose Succeeded is false, together
            // with the description of the previous member's failure and the error level linked to
            // that member.
            return FindAllowableTypeNumber(value).TypeNumber == 0 ? new CheckResult() : FindAllowableTypeNumber(value);
        }

        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (ReferenceEquals(this, o))
                return true;
            return Equals(o as CompoundType);
        }

        public bool Equals(CompoundType other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            if (CanBeEmpty != other.CanBeEmpty || ErrorLevel != other.ErrorLevel)
                return false;
            if (types.Count != other.types.Count)
                return false;
            if (errorLevels.Count != other.errorLevels.Count)
                return false;
            for (var i = 0; i < types.Count; i++)
            {
                if (!types[i].Equals(other.types[i]))
                    return false;
                if (!errorLevels[i].Equals(other.errorLevels[i]))
                    return false;
            }
            return true;
        }

        #region overrides

        protected internal override decimal Distance(object obj)
        {
            var maxDistance = types[types.Count - 1].Distance(obj);
            var typeNumber = types.Count - 1;
            while (typeNumber > 0 && Math.Abs(types[typeNumber - 1].Distance(obj) - maxDistance) < precision)
                typeNumber--;
            return maxDistance;
        }

        protected override string EmptylessNormalize(string value)
        {
            var typeNumber = FindAllowableTypeNumber(value).TypeNumber;
            // When no member matches, the last member's normalization is used, so the value still
            // gets normalized.
            return typeNumber < 0
                       ? types[types.Count - 1].Normalize(value)
                       : types[typeNumber].Normalize(value);
        }

        #endregion

        /// <summary>
        /// Tries each member in order and stops at the first that accepts the value. The
        /// description carries the failure text of the member just before the one that matched, or
        /// of the last member when none matched.
        /// </summary>
        private CompoundCheckResult FindAllowableTypeNumber(string value)
        {
            var typeNumber = 0;
            var description = new CheckResult();
            foreach (var currentType in types)
            {
                var currentResult = currentType.Check(value);
                if (currentResult.Succeeded)
                    return new CompoundCheckResult(description.Description, typeNumber, GetErrorLevel(typeNumber - 1));
                description = currentResult;
                typeNumber++;
            }
            return new CompoundCheckResult(description.Description, -1, GetErrorLevel(typeNumber - 1));
        }

        private ErrorLevel GetErrorLevel(int typeNumber)
        {
            if (typeNumber < 0)
                typeNumber = types.Count - 1;
            return errorLevels[typeNumber];
        }
    }
}
