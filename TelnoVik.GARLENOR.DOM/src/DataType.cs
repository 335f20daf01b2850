using System;
using System.Reflection;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
    /// <summary>
    /// Базовый класс для всех типов.
    /// Тип - описывает доменную область к которой относится данный тип.
    /// Любой тип должен уметь создаваться из SchemaTreeNode.
    /// Также любой тип должен преобразовывать значение идентефикатора (Ident) в строковый вид (см.метод Object2String) и наоборот (см. метод String2Object).
    /// Все значения перед сохранением, нормализуются (см.Normalize), в ходе нормализации удаляются начальные и конечные пробелы.
    /// Для типов может быть запрещено хранить пустое значение (CanBeEmpty = false). По умолчанию - разрешено.
    /// </summary>
    public abstract class DataType
    {
        protected DataType()
        {
        }

        /// <summary>
        ///  Инициализирует название типа и его параметры. (Name берется из атрибута schemaTreeNode.name)
        /// </summary>
        public DataType(SchemaTreeNode schemaTreeNode, bool trimWhenNormalize)
        {
            this.trimWhenNormalize = trimWhenNormalize;
            var trim = schemaTreeNode.GetAttribute("trim");
            if (trim != "")
                this.trimWhenNormalize = "true" == trim;
            name = schemaTreeNode.GetAttribute("name");
            if (name == "")
                throw new Exception("У узла type обязательно наличие непустого атрибута name. " + schemaTreeNode.xml);

            // Any value other than exactly "true", including a missing attribute, forbids empty
            // values.
            CanBeEmpty = schemaTreeNode.GetAttribute("can_be_empty") == "true";
            ErrorLevel = ErrorLevel.Error;
            var errorLevelAttribute = schemaTreeNode.GetAttribute("error_level");
            if (errorLevelAttribute != "")
                ErrorLevel = ErrorLevel.Parse(errorLevelAttribute);
            Quote = schemaTreeNode.GetAttribute("quote");
        }

        /// <summary>
        /// Создает по схеме SchemaTreeNode тип.
        /// Класс нового типа передается через атрибут "progid".
        /// </summary>
        /// <returns> Созданный тип</returns>
        public static DataType CreateDataType(SchemaTreeNode schemaTreeNode, TypesBase typesBase)
        {
            var progid = schemaTreeNode.GetAttribute("progid");
            // The progid must be a type name that Type.GetType can resolve, which needs an
            // assembly-qualified name for types outside this assembly and mscorlib. The type also
            // needs a public constructor taking a SchemaTreeNode and a TypesBase.
            var dataType = Type.GetType(progid);
            if (dataType == null)
                throw new Exception("Не существует типа с ProgId = '" + progid + "'");
            return (DataType)Activator.CreateInstance(dataType, schemaTreeNode, typesBase);
        }

        /// <summary>
        /// Нормализация значения.
        /// Удаление начальных и конечных пробелов, приведение к каноническому виду.
        /// В случае, когда в значении содержится ошибка, возвращается то, что было передано в нормализацию,
        /// т.е. невозможно нормализовать не проверив предварительно на наличие ошибки.
        /// </summary>
        public string Normalize(string value)
        {
            var trimmedValue = trimWhenNormalize ? value.Trim() : value;
            // An empty value, after trimming if enabled, that is not allowed is returned untouched
            // rather than normalized. This follows the summary rule that invalid input passes
            // through unchanged.
            if (trimmedValue == "")
                return CanBeEmpty ? "" : value;
            return EmptylessNormalize(trimmedValue);
        }

        /// <summary>
        /// Проверка строкового значения на соответствие типу.
        /// Ответ: true, если строковое значение преобразуется в значение описываемого типа.
        /// </summary>
        public virtual CheckResult Check(string value)
        {
            // Check trims the same way as Normalize, so a value made only of spaces is treated as
            // empty when trimming is enabled.
            var trimmedValue = trimWhenNormalize ? value.Trim() : value;
            if (trimmedValue == "")
                return CanBeEmpty ? new CheckResult() : new CheckResult("Значение не может быть пустым.", value, ErrorLevel);
            return EmptylessAllowValue(trimmedValue);
        }

        public override bool Equals(object o)
        {
            if (o == null)
                return false;
            if (GetType() != o.GetType())
                return false;
            DataType other = (DataType)o;
            if (CanBeEmpty != other.CanBeEmpty || ErrorLevel != other.ErrorLevel)
                return false;
            // Compares every private instance field declared on the runtime type by value, which
            // is how subclasses get equality without overriding it. Inherited private fields such
            // as name are not included, and a null field throws NullReferenceException.
            // GetHashCode is not overridden to match this.
            foreach (var field in GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                if (!field.GetValue(this).Equals(field.GetValue(other)))
                    return false;
            return true;
        }

        #region get only properties
        /// <summary>
        /// Название типа.
        /// </summary>
        public virtual string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Может ли переменная данного типа содержать пустое значение.
        /// </summary>
	    public bool CanBeEmpty { get; private set; }

        /// <summary>
        /// Уровень ошибки.
        /// </summary>
	    public ErrorLevel ErrorLevel { get; private set; }

        public string Quote { get; private set; }

		#endregion
        #region overrides
        /// <summary>
        /// Дефолтное значение типа.
        /// </summary>
        public virtual string DefaultValue
        {
            get { return ""; }
        }

        /// <summary>
        /// Переводит значение, лежащее в идентефикаторе (Ident) в строковый вид. В зависимости от типа идентефикатора (см.Types.CreateIdent()) возвращает то, что лежит в Value, 
        /// либо то, что лежит в ExternalValue, Ссылка на документ возвращает свой URL (см. метод DOMDocImpl.GetURL()), Ссылка на узел возвращает свой XPath (см. метод DOMNode.GetXPath()).
        /// Пустое значение идентефикатора возвращает старое пустое значение, то, что было до нормализации (Ident.Trim).
        /// Если значение не соотвествует типу, то выкидывает исключение.
        /// </summary>
        public abstract string Object2String(object value);

        public abstract object String2Object(string value);
        #endregion
        protected bool AllowEmptyValue(string value)
        {
            return value == "" && CanBeEmpty;
        }

        /// <summary>
        /// Base distance is zero. CompoundType relies on subclasses overriding this to tell its
        /// members apart.
        /// </summary>
        protected internal virtual decimal Distance(object obj)
        {
            return decimal.Zero;
        }

        #region Methods to override

        /// <summary>
        /// Нормализация значения, при условии, что значение не содержит начальных и конечных пробелов.
        /// </summary>
        protected virtual string EmptylessNormalize(string value)
        {
            return value;
        }

        /// <summary>
        /// Проверка строкового значения на соответствие типу, при условии, что значение не содержит начальных и конечных пробелов.
        /// </summary>
        protected virtual CheckResult EmptylessAllowValue(string value)
        {
            return new CheckResult();
        }

        #endregion

        #region Fields

        private readonly string name;
        private readonly bool trimWhenNormalize;

        #endregion
    }
}
