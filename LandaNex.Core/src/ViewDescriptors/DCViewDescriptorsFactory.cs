/*
 * Base for factories that build list descriptors straight from SQL rows instead of loading full
 * documents. A subclass picks its DCTable and descriptor constructor and calls one of the
 * protected Select overloads. Those overloads run the table's SQL template, filtered by archive
 * state, creator and document ids, once per batch of ids. The returned rows become descriptors
 * either one per row or one per run of rows sharing a key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using NHibernate.Loader.Custom;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors
{
	public abstract class DCViewDescriptorsFactory : IDescriptorsFactory
	{
		/// <summary>
		/// Each concrete factory implements this, and the public Select methods all call into it.
		/// </summary>
		protected abstract IList<IDCViewDescriptor> Select([NotNull] INHibernateService nHibernateService,
		                                                   [CanBeNull] IList<Guid> dcIds,
		                                                   bool onlyActive,
		                                                   Guid? userId);

		public IList<IDCViewDescriptor> SelectActive(INHibernateService nHibernateService)
		{
			// Passes an empty id list and no creator; the only difference from the one-argument
			// SelectAll is onlyActive.
			return Select(nHibernateService, new List<Guid>(), true, null);
		}

		public IList<IDCViewDescriptor> SelectAll(INHibernateService nHibernateService)
		{
			return Select(nHibernateService, new List<Guid>(), false, null);
		}

		public IList<IDCViewDescriptor> SelectAll(INHibernateService nHibernateService, IList<Guid> dcIds, Guid? userId)
		{
			return Select(nHibernateService, dcIds, false, userId);
		}

		protected IList<IDCViewDescriptor> Select([NotNull] INHibernateService nHibernateService,
		                                          [NotNull]DCTable dcTable,
		                                          [NotNull] Func<object[], IDCViewDescriptor> createDescriptor,
		                                          [CanBeNull] IList<Guid> dcIds,
		                                          bool onlyActive,
		                                          Guid? userId)
		{
			return
				ExecuteQuerySafely(nHibernateService, dcTable, dcIds, onlyActive, userId).
					Select(createDescriptor).ToList();
		}

		/// <summary>
		/// Собирает подряд идущие строки с одинаковым значением ключевого столбца и создаёт по ним один дескриптор.
		/// </summary>
		protected IList<IDCViewDescriptor> Select([NotNull] INHibernateService nHibernateService,
		                                          [NotNull] DCTable dcTable,
		                                          [NotNull] Func<List<object[]>, IDCViewDescriptor> createDescriptor,
		                                          [NotNull] ScalarReturn pkScalarReturn,
		                                          [CanBeNull] IList<Guid> dcIds,
		                                          bool onlyActive,
		                                          Guid? userId)
		{
			// keyIndex is a position in each row array, which lines up with AllColumns because the
			// same list is passed to ExecuteSqlQuery. A key column outside that list is rejected
			// before any query runs.
			IList<ScalarReturn> columns = dcTable.AllColumns;
			if (!columns.Contains(pkScalarReturn))
			{
				throw new IndexOutOfRangeException("Ключевой столбец отсутствует в списке возвращаемых столбцов");
			}
			var keyIndex = columns.IndexOf(pkScalarReturn);

			var result = new List<IDCViewDescriptor>();

			IEnumerable<object[]> objectsRetriever = ExecuteQuerySafely(nHibernateService, dcTable, dcIds, onlyActive, userId);
			object previousKey = null;
			var collected = new List<object[]>();
			// Rows are grouped only while they stay adjacent, so the SQL must return them sorted
			// by the key. Keys A, A, B give two descriptors (two rows, then one), but A, B, A give
			// three. A row with a null key never starts a new group and is merged with the rows
			// after it.
			foreach (var objects in objectsRetriever)
			{
				var currentKey = objects[keyIndex];

				bool keyWasChanged = previousKey != null && !previousKey.Equals(currentKey);

				if (keyWasChanged)
				{
					// The same list instance is cleared right after this call, so createDescriptor
					// must copy any rows it wants to keep.
					result.Add(createDescriptor(collected));
					collected.Clear();
				}

				previousKey = currentKey;
				collected.Add(objects);
			}

			// последний не добавился, поэтому добавим его, давая полный обход.
			if(collected.Count > 0)
				result.Add(createDescriptor(collected));

			return result;
		}

		/// <summary>
		/// Разбивает список идентификаторов на пакеты, выполняет запрос для каждого пакета и объединяет результат.
		/// </summary>
		[NotNull]
		private static IEnumerable<object[]> ExecuteQuerySafely(INHibernateService nHibernateService,
		                                                        [NotNull] DCTable dcTable,
		                                                        [CanBeNull] IList<Guid> dcIds,
		                                                        bool onlyActive,
		                                                        Guid? userId)
		{
			// Each id batch that ItemsRetriever hands in gets its own SQL string with the same
			// filters. Its rows are materialized with ToList.
			var itemsRetriever = new ItemsRetriever(dcIds, idsCurrent => nHibernateService
				.ExecuteSqlQuery(GetSqlString(dcTable, idsCurrent, onlyActive, userId), dcTable.AllColumns, true).Cast<object[]>().ToList(), 500);
			itemsRetriever.Process();
			return itemsRetriever.AllItems;
		}

		[NotNull]
		private static string GetSqlString(DCTable table, [NotNull]IEnumerable<Guid> dcIds, bool onlyActiveDCs, Guid? userId)
		{
			IList<string> parameters = new List<string>();
			// The constant condition keeps the WHERE text valid when no other filter applies. With
			// onlyActive set, a user given and no ids, the text becomes "1=1 and dc.IsArchived = 0
			// and dc.CreatorId = '<user guid>'". The template must therefore alias the document
			// table as dc.
			parameters.Add("1=1");

			if (onlyActiveDCs)
			{
				parameters.Add("dc.IsArchived = 0");
			}
			if (userId.HasValue)
			{
				parameters.Add("dc.CreatorId = '" + userId.Value + "'");
			}
			var dcIdStr = TextHelper.GuidsToSqlString(dcIds);
			// The id condition is added only when the helper returns non-empty text; otherwise no
			// id filter is applied.
			if (!String.IsNullOrEmpty(dcIdStr))
			{
				parameters.Add("dc.Id in (" + dcIdStr + ")");
			}

			var where = TextHelper.Join(" and ", parameters);
			return string.Format(table.GetSqlRequestTemplate(), where);
		}
	}
}
