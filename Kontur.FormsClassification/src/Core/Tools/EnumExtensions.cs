using System;
namespace Kontur.FormsClassification.Core.Tools
{
	/// <summary>
	/// Расширение через пакет для реализации extension метода для Enum в c#
	/// </summary>
	public static class EnumExtensions
	{
		/// <summary>
		/// field.HasFlag(flag) - возвращает, содержит ли поле флаг
		/// </summary>
		/// <param name="variable">Поле</param>
		/// <param name="value">Флаг</param>
		/// <returns>true - содержит, false - нет</returns>
		public static bool HasFlag(this Enum variable, Enum value)
		{
			// A null enum means no flags; a null flag is an error.
			if(variable == null)
				return false;

			if(value == null)
				throw new ArgumentNullException(nameof(value));

			// The flag must be a defined value of the variable's enum type, so combined flags are
			// rejected.
			if(!Enum.IsDefined(variable.GetType(), value))
			{
				throw new ArgumentException(string.Format(
					"Enumeration type mismatch.  The flag is of type '{0}', was expecting '{1}'.",
					value.GetType(), variable.GetType()));
			}

			ulong num = Convert.ToUInt64(value);
			// True only when all bits of the flag are set, e.g. 0b110 has 0b100.
			return ((Convert.ToUInt64(variable) & num) == num);
		}
	}
}
