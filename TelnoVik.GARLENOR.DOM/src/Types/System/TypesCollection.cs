/*
 * Maps schema type names to the classes that check values of those types, and creates one per
 * schema node. Keys mix sys: system types with unprefixed НДФЛ2 types.
 */
using TelnoVik.GARLENOR.DOM.Types.НДФЛ2;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	public class TypesCollection
	{
		/// <summary>
		/// Hashtable.Add throws on a repeated key, so each name can be registered only once.
		/// </summary>
		private readonly global::System.Collections.Hashtable types;

		public TypesCollection()
		{
			types = new global::System.Collections.Hashtable();
			types.Add("sys:string", typeof (StringType));
			types.Add("sys:decimal", typeof (DecimalType));
			types.Add("sys:guid", typeof (GuidType));
			types.Add("sys:ИННФЛ", typeof (InnflType));
			types.Add("sys:ИННЮЛ", typeof (InnulType));
			types.Add("sys:КПП", typeof (KppType));
			types.Add("sys:date", typeof (DateType));
			types.Add("sys:dictionary", typeof (DictionaryType));
			types.Add("sys:month", typeof (MonthType));
			types.Add("sys:year", typeof (YearType));
			types.Add("sys:IdPol", typeof (IdPolType));
			types.Add("sys:ОКАТО", typeof (OkatoType));
			types.Add("sys:identityCard", typeof (IdentityCardType));
			types.Add("sys:address", typeof (AddressType));
			types.Add("sys:choice", typeof (ChoiceType));

			// НДФЛ2
			types.Add("ИстДох", typeof (ИстДох));
			types.Add("СГДНалПер", typeof (СГДНалПер));
			types.Add("СГДНалПер2006", typeof (СГДНалПер2006));
			types.Add("ИнфЧаст", typeof (ИнфЧаст));
			types.Add("Доходы", typeof (Доходы));
			types.Add("СтандИмущВычет", typeof (СтандИмущВычет));
			types.Add("Ставка", typeof (Ставка));
			types.Add("Ставка2005", typeof (Ставка2005));
			types.Add("Данные_о_налогоплательщиках", typeof (Данные_о_налогоплательщиках));
			types.Add("Данные_о_налогоплательщике", typeof (Данные_о_налогоплательщике));
			// END - НДФЛ2

			types.Add("sys:identityCard2006", typeof (IdentityCardType2006));

            types.Add("ФизЛицо", typeof(ФизЛицо));
		}

		public BaseType GetItem(Storage.Schema.SchemaTreeNode schemaTreeNode)
		{
			// The node's type attribute is the lookup key; the class is built with the node as its
			// only constructor argument, so each registered class needs a constructor taking a
			// SchemaTreeNode.
			string nodeType = schemaTreeNode.GetAttribute("type");
			if (types.Contains(nodeType))
				return (BaseType) global::System.Activator.CreateInstance((global::System.Type) types[nodeType], new object[] {schemaTreeNode});
			// Unregistered type names fall back to DefaultType.
			return (BaseType) global::System.Activator.CreateInstance(typeof (DefaultType), new object[] {schemaTreeNode});
		}
	}
}
