using System;
using System.Collections;
using System.Reflection;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.FieldsAnalyzer
{
	/// <summary>
	/// КодКэмп: Портал информационных сервисов (Техническое задание: ТорЬЮМЕН.txt)<br />
	/// Определение полей, значения которых удовлетворяют заданному условию
	/// </summary>
	public class FieldsSelector
	{
		/// <summary>
		/// Получить значение поля, удовлетворяющего заданному условию
		/// </summary>
		/// <param name="objectToExplore">Объект, поля которого надо исследовать</param>
		/// <param name="searchCondition">Критерий поиска значения поля</param>
		public object GetFieldValue(object objectToExplore, SearchCondition searchCondition)
		{
			// objectToExplore must not be null, because GetType on null throws. Use the Type
			// overload to search static fields.
			return GetFieldValue(objectToExplore, objectToExplore.GetType(), searchCondition);
		}

		/// <summary>
		/// Получить значение поля по static типу, удовлетворяющего заданному условию
		/// </summary>
		/// <param name="typeToExplore">Тип, static поля которого надо исследовать</param>
		/// <param name="searchCondition">Критерий поиска значения поля</param>
		public object GetFieldValue(Type typeToExplore, SearchCondition searchCondition)
		{
			// A null object makes the search read only public fields of the type. GetValue(null)
			// works only on static fields, so the type searched should have no public instance
			// fields.
			return GetFieldValue(null, typeToExplore, searchCondition);
		}

		/// <summary>
		/// Найти какое-либо значение среди полей объекта, удовлетворяющего заданному условию
		/// </summary>
		/// <param name="objectToExplore">Объект, поля которого надо исследовать</param>
		/// <param name="searchCondition">Критерий поиска значения поля</param>
		public object FindFieldValue(object objectToExplore, SearchCondition searchCondition)
		{
			// Returns null when nothing matches, where GetFieldValue throws instead.
			return FindFieldValue(objectToExplore, objectToExplore.GetType(), searchCondition);
		}

		/// <summary>
		/// Найти все значения static полей типа, удовлетворяющие заданному условию
		/// </summary>
		/// <param name="typeToExplore">Тип, static поля которого надо исследовать</param>
		/// <param name="searchCondition">Критерий поиска значения поля</param>
		public ArrayList FindFieldValues(Type typeToExplore, SearchCondition searchCondition)
		{
			return FindFieldValues(null, typeToExplore, searchCondition);
		}

		/// <summary>
		/// Получить значение поля, удовлетворяющего заданному условию
		/// </summary>
		/// <param name="objectToExplore">Объект, поля которого надо исследовать, а null, если static поля типа typeToExplore</param>
		/// <param name="typeToExplore">Тип, static поля которого надо исследовать, если objectToExplore важен</param>
		/// <param name="searchCondition">Критерий поиска значения поля</param>
		private object GetFieldValue(object objectToExplore, Type typeToExplore, SearchCondition searchCondition)
		{
			object result = FindFieldValue(objectToExplore, typeToExplore, searchCondition);
			if (result != null)
			{
				return result;
			}
			// A field whose value is null counts as not found, because FindFieldValue uses null to
			// mean no match.
			throw new SubtypeNotFoundException(string.Format("У типа '{0}' не найден подтип, удовлетворяющий условию '{1}'", typeToExplore, searchCondition));
		}

		/// <summary>
		/// Найти значение поля, удовлетворяющего заданному условию
		/// </summary>
		/// <param name="objectToExplore">Объект, поля которого надо исследовать, а null, если static поля типа typeToExplore</param>
		/// <param name="typeToExplore">Тип, static поля которого надо исследовать, если objectToExplore важен</param>
		/// <param name="searchCondition">Критерий поиска значения поля</param>
		private object FindFieldValue(object objectToExplore, Type typeToExplore, SearchCondition searchCondition)
		{
			ArrayList fieldValues = FindFieldValues(objectToExplore, typeToExplore, searchCondition);
			// The first match in the order GetFields returns wins. Reflection does not guarantee
			// declaration order.
			if (fieldValues.Count == 0)
			{
				return null;
			}
			return fieldValues[0];
		}

		/// <summary>
		/// Найти все значения полей объекта, удовлетворяющего заданному условию
		/// </summary>
		/// <param name="objectToExplore">Объект, поля которого надо исследовать, а null, если static поля типа typeToExplore</param>
		/// <param name="typeToExplore">Тип, static поля которого надо исследовать, если objectToExplore важен</param>
		/// <param name="searchCondition">Критерий поиска значения поля</param>
		private ArrayList FindFieldValues(object objectToExplore, Type typeToExplore, SearchCondition searchCondition)
		{
			ArrayList fieldValues = new ArrayList();
			foreach (FieldInfo fieldInfo in GetFieldInfosToExplore(objectToExplore, typeToExplore))
			{
				// The value is read before the condition sees it, so the condition judges values,
				// not field names or declared types.
				object fieldValue = fieldInfo.GetValue(objectToExplore);
				if (searchCondition.IsFieldAcceptable(fieldValue))
				{
					fieldValues.Add(fieldValue);
				}
			}
			return fieldValues;
		}

		/// <summary>
		/// Получить информацию о полях объекта или полях определенного типа, которые надо исследовать
		/// </summary>
		/// <param name="objectToExplore">Объект, все поля которого надо исследовать, или null, если надо исследовать статические поля данного типа</param>
		/// <param name="typeToExplore">Тип, поля которого, возможно статические, надо исследовать</param>
		/// <returns>Поля, которые нужно исследовать</returns>
		private FieldInfo[] GetFieldInfosToExplore(object objectToExplore, Type typeToExplore)
		{
			if (objectToExplore == null)
			{
				// With no binding flags, GetFields returns public instance and static fields.
				return typeToExplore.GetFields();
			}
			// With an object, protected and private instance fields are read as well. Static
			// fields and private fields of base classes are not, and typeToExplore is ignored.
			return objectToExplore.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
		}
	}
}
