/*
 * Loads EventDCDescriptor objects for a list of DC ids with a single native SQL query run through
 * NHibernate. DCTable declares the four returned columns and builds the query text. Each result
 * row is read through those column definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Loader.Custom;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC
{
	class EventDCDescriptorFactory
	{
		public IList<EventDCDescriptor> Create(INHibernateService nHibernateService, IList<Guid> dcIds)
		{
			var eventDCDescriptors = new List<EventDCDescriptor>();
			// An empty id list returns an empty result without querying, which also avoids
			// building an "in ()" clause.
			if (dcIds.Count == 0)
				return eventDCDescriptors;
			var table = new DCTable();
			var sql = table.GetSqlRequest(dcIds);
			// Each row is an object array in the order of table.AllColumns, and RowValuesRetriever
			// reads values from it by column.
			foreach (object[] row in nHibernateService.ExecuteSqlQuery(sql, table.AllColumns))
				eventDCDescriptors.Add(new EventDCDescriptor(new RowValuesRetriever(table, row), table));
			return eventDCDescriptors;
		}
	}

	public class DCTable : TableBase
	{
		public DCTable()
		{
			Id = CreateScalarReturn(NHibernateUtil.String, "id");
			IsArchived = CreateScalarReturn(NHibernateUtil.Boolean, "IsArchived");
			IsRead = CreateScalarReturn(NHibernateUtil.Boolean, "IsRead");
			DCType = CreateScalarReturn(NHibernateUtil.String, "dcType");
		}

		public string GetSqlRequest([NotNull] IList<Guid> dcIds)
		{
			// Each Guid is quoted and joined with commas. Two ids give "in ('<id1>','<id2>')",
			// where a Guid's text holds only hex digits and hyphens.
			var idsInQuary = dcIds.Select(dcId => "'" + dcId + "'").ToList();
			return string.Format("select id, isArchived, isRead, dcType from dcs where id in ({0})", TextHelper.Join(",", idsInQuary));
		}

		public ScalarReturn Id { get; private set; }
		public ScalarReturn IsArchived { get; private set; }
		public ScalarReturn IsRead { get; private set; }
		public ScalarReturn DCType { get; private set; }
	}
}
