using System;
using System.Xml;
using TelnoVik.GARLENOR.DOM.Helpers;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
	/// <summary>
	/// Plug-in entry point; a schema assembly supplies a subclass named "SchemaFactory" with a
	/// parameterless constructor.
	/// </summary>
	public abstract class SchemaFactory
	{
		protected Settings settings;

		#region Конструкторы
		
		public SchemaFactory(string name)
		{
			Name = name;
		}
		#endregion
		
		#region Свойства

		/// <summary>
		/// Имя фабрики схемы. Используется SchemaStore для получения фабрики по имени.
		/// </summary>
		public string Name { get; }

		#endregion

		#region Поля
		private ITokenList tokenList;
		private Schema schema;
		#endregion
		
		#region Публичные методы

		/// <summary>
		/// Loaded once and cached; "resource" must be a manifest resource in the plug-in assembly.
		/// </summary>
		public virtual Schema CreateSchemaTree()
		{
			if (schema == null)
			{
                var doc = new XmlDocument();
                doc.Load(GetType().Assembly.GetManifestResourceStream("resource"));
                schema = new Schema(doc.DocumentElement, Name);
			}
			return schema;
		}

		///<summary>
		/// Создает соответствующий Calculator
		///</summary>
		///<returns>созданный Calculator</returns>
		public virtual Calculator CreateCalculator()
		{
			Type thisType = GetType();
			// Expects a type named Calculator in this factory's namespace and assembly.
			return (Calculator) Activator.CreateInstance(thisType.Assembly.GetType(thisType.Namespace + ".Calculator"));
		}

        ///<summary>
        /// Создает соответствующие типы данных.
        ///</summary>
        ///<returns>созданный TypesBase</returns>
        public virtual TypesBase CreateTypesBase()
        {
            // Null when the schema has no "types_base" node.
            return CreateSchemaTree().RootNode.GetSingleNode("types_base").Return(n => new TypesBase(n));
        }

        /// <summary>
        /// Stores the token list and settings in fields before the check; the lock in SchemaStore
        /// keeps calls from running at the same time.
        /// </summary>
        public bool CanResolve(ITokenList tokenList, Settings settings)
		{
			this.tokenList = tokenList;
			this.settings = settings;
			return CanResolveTokenBuffer();
		}

		#endregion

		#region Protected методы

		protected string GetTokenValue(string tokenName)
		{
			return tokenList.GetTokenValue(tokenName);
		}

		#endregion
		#region Виртуальные методы

		/// <summary>
		/// Зависит ли схема, котоаря создается соответствующим классом-фабрикой, от лексем для исходного документа.
		/// </summary>
		/// <returns></returns>
		protected virtual bool CanResolveTokenBuffer()
		{
			return true;
		}
		#endregion
	}
}
