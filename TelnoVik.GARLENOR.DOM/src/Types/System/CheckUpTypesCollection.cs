/*
 * Maps the local name of an input format element to a BaseType subclass and builds a new instance
 * of that subclass for each TypeDescription requested. The single shared instance fills its table
 * once, in the private constructor, and only reads it afterwards.
 */
using TelnoVik.GARLENOR.DOM.FastChecker;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	/// <summary>
	/// Types of the input format elements (ft:*) of a format description, by local name, e.g.
	/// &lt;ft:ИННЮЛ/&gt; gives InnulType.
	/// </summary>
	public class CheckUpTypesCollection
	{
		private static readonly CheckUpTypesCollection instance = new CheckUpTypesCollection();
		private readonly global::System.Collections.Generic.Dictionary<string, global::System.Type> types = new global::System.Collections.Generic.Dictionary<string, global::System.Type>();

		private CheckUpTypesCollection()
		{
			// Every type listed needs a public constructor that takes a TypeDescription, because
			// GetItem builds it through Activator with that one argument.
			types.Add("string", typeof (StringType));
			types.Add("decimal", typeof (DecimalType));
			types.Add("guid", typeof (GuidType));
			types.Add("date", typeof (DateType));
			types.Add("dictionary", typeof (DictionaryType));
			types.Add("ИННФЛ", typeof (InnflType));
			types.Add("ИННЮЛ", typeof (InnulType));
			types.Add("КПП", typeof (KppType));
			types.Add("year", typeof (YearType));
			types.Add("IdPol", typeof (IdPolType));
			types.Add("IdFile", typeof (IdFileType));
			types.Add("ОКАТО", typeof (OkatoType));
		}

		public static CheckUpTypesCollection Instance
		{
			get { return instance; }
		}

		public BaseType GetItem(TypeDescription typeDescription)
		{
			// Drops everything up to the first colon, so "ft:ИННЮЛ" gives "ИННЮЛ". A name without
			// a colon is kept whole, because IndexOf returns -1.
			var name = typeDescription.Name.Substring(typeDescription.Name.IndexOf(':') + 1);
			global::System.Type type;
			// Keys are matched case-sensitively, and an unknown name throws instead of returning
			// null.
			if (!types.TryGetValue(name, out type))
				throw new global::System.InvalidOperationException("Неизвестный тип формата ввода: " + typeDescription.Name);
			return (BaseType) global::System.Activator.CreateInstance(type, typeDescription);
		}
	}
}
