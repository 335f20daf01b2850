/*
 * Describes the common columns of a document-circulation list query. Each property is a
 * ScalarReturn built from an NHibernate type and a result column name. Subclasses add their own
 * columns and supply the SQL text. DCViewDescriptorsFactory runs that SQL, and DCViewDescriptor
 * reads each row's values through these ScalarReturn objects.
 */
using JetBrains.Annotations;
using NHibernate;
using NHibernate.Loader.Custom;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors
{
	public abstract class DCTable : TableBase
	{
		public ScalarReturn Id { get; private set; }
		public ScalarReturn CreatorId { get; private set; }
		public ScalarReturn IsArchived { get; private set; }
		public ScalarReturn IsRead { get; private set; }
		public ScalarReturn CreateTime { get; private set; }
		public ScalarReturn SendTime { get; private set; }
		public ScalarReturn OrgId { get; private set; }
		public ScalarReturn OrgTitle { get; private set; }
		public ScalarReturn OpName { get; private set; }
		public ScalarReturn InspCode { get; private set; }
		public ScalarReturn CriticalBadDCInfoId { get; private set; }
		/// <summary>
		/// The template goes through string.Format with the WHERE condition as argument {0}. It
		/// must therefore contain that placeholder, and any literal braces must be doubled.
		/// </summary>
		[NotNull]
		public abstract string GetSqlRequestTemplate();

		protected DCTable()
		{
			Id = CreateScalarReturn(NHibernateUtil.String, "id");
			CreatorId = CreateScalarReturn(NHibernateUtil.String, "CreatorId");
			IsArchived = CreateScalarReturn(NHibernateUtil.Boolean, "isArchived");
			IsRead = CreateScalarReturn(NHibernateUtil.Boolean, "isRead");
			CreateTime = CreateScalarReturn(NHibernateUtil.DateTime, "createTime");
			SendTime = CreateScalarReturn(NHibernateUtil.DateTime, "sendTime");
			OrgId = CreateScalarReturn(NHibernateUtil.String, "orgId");
			OrgTitle = CreateScalarReturn(NHibernateUtil.String, "orgTitle");
			OpName = CreateScalarReturn(NHibernateUtil.String, "opName");
			InspCode = CreateScalarReturn(NHibernateUtil.String, "inspCode");
			CriticalBadDCInfoId = CreateScalarReturn(NHibernateUtil.String, "criticalBadDCInfoId");
		}
	}
}
