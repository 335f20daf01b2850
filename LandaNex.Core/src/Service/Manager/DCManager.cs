/*
 * Generic base for managers of one DC entity type. It loads single records by id and all
 * non-archived records through the hibernate service, timing these loads with the performance
 * logger.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
	public abstract class DCManager<TDC> : DCManagerBase, IDCManager<TDC>
		where TDC : IDC
	{
		protected DCManager([NotNull] INHibernateService hibernateService, [NotNull] IDocumentContentManager documentContentManager)
			: base(hibernateService, documentContentManager)
		{
		}

		public virtual TDC Find(Guid dcId)
		{
			using(Tool.Performance.Logger("FindDC").Logger(dcId.ToString()).Measure())
			return hibernateService.Find<TDC>(dcId);
		}

		/// <summary>
		/// Works like Find but throws ObjectNotFoundException with the type and id instead of
		/// returning null. Because Find is virtual, an override of Find changes this method too.
		/// </summary>
		public virtual TDC Get(Guid dcId)
		{
			var dc = Find(dcId);
			if (dc == null)
				throw new ObjectNotFoundException(typeof(TDC), dcId);
			return dc;
		}

		public TDC[] GetActive()
		{
			TDC[] dcs;
			using (Tool.Performance.Logger("Loading active DCs (type: " + typeof(TDC).Name + ")").Measure()) 
			{
				// Filters on a bool field named IsArchived on TDC, so every TDC used here must map
				// that column.
				dcs = GetDCs<TDC>(DbExpression.FieldExpression(new Field(typeof(TDC), "IsArchived", typeof(bool)), SqlOperator.Equal, false));
			}
			Tool.Performance.Log("Loaded {0} active DCs (type: {1})", dcs.Length, typeof (TDC).Name);
			return dcs;
		}

		public virtual TDC SaveEmptyDC(Guid id, DateTime dateTime)
		{
			// The base version throws NotImplementedException naming the concrete type, so only
			// subclasses that override it support this call.
			throw new NotImplementedException(GetType().FullName);
		}
	}
}
