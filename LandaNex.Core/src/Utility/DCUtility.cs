/*
 * Provides document circulation queries and state changes, each running in its own session
 * container from the factory. Reads use a plain container, while archiving, read-state changes and
 * removal use a committed one. Most methods delegate to DCManagerBase; CountDCs instead builds a
 * query expression and asks IQueryManager for a count.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

using RoboContainer.Infection;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
    public class DCUtility : IDCUtility
    {
        #region Constructor

        public DCUtility()
            : this(KEContainer.Instance.Get<ISessionContainerFactory>())
        {
        }

        [ContainerConstructor]
        public DCUtility(ISessionContainerFactory sessionFactory)
        {
            this.sessionFactory = sessionFactory;
        }

        #endregion

        #region IDCUtility Members

        /// <summary>
        /// Each persisted type that maps to dcType becomes a class restriction on DC. These
        /// restrictions are ORed, the caller's expressions are ANDed, and the two parts are ANDed
        /// together. With persisted types A and B and expressions e1 and e2, the filter is (e1 AND
        /// e2) AND (A OR B). The count is taken over DC.IdField.
        /// </summary>
        public long CountDCs(DCType dcType, params DbExpression[] dbExpressions)
        {
            var listOfClassExpressions = DCTypeConverter.GetPersistedDCTypes(dcType).Select(type => DbExpression.ClassRestrictionExpression(typeof(DC), type)).ToArray();

            var classRestrictionExpression = DbExpression.LogicExpression(LogicOperator.Or, listOfClassExpressions);
            var whereExpression = DbExpression.LogicExpression(LogicOperator.And, dbExpressions);
            whereExpression = DbExpression.LogicExpression(LogicOperator.And, new[] { whereExpression, classRestrictionExpression });
            using (var container = sessionFactory.GetSessionContainer())
                return container.Get<IQueryManager>().SelectCount(new[] { DC.IdField }, typeof(DC), whereExpression, false);
        }

        /// <summary>
        /// ChangeArchivedState and ChangeReadState pass one flag value and the listed ids to the
        /// manager within one committed container.
        /// </summary>
        public void ChangeArchivedState(bool isArchived, IList<Guid> dcIds)
        {
            using (var container = sessionFactory.GetSessionCommitedContainer(false))
                container.Get<DCManagerBase>().ChangeArchivedState(isArchived, dcIds);
        }

        public void ChangeReadState(bool isRead, IList<Guid> dcIds)
        {
            using (var container = sessionFactory.GetSessionCommitedContainer(false))
                container.Get<DCManagerBase>().ChangeReadState(isRead, dcIds);
        }

        /// <summary>
        /// Lookup and removal share one container, so the DC being removed is the instance loaded
        /// in that same session.
        /// </summary>
        public void Remove(Guid dcId)
        {
            using (var container = sessionFactory.GetSessionCommitedContainer(false))
            {
                var manager = container.Get<DCManagerBase>();
                var dc = manager.FindDC(dcId);
                manager.Remove(dc);
            }
        }

        public IDC GetDC(Guid dcId)
        {
            using (var container = sessionFactory.GetSessionContainer())
                return container.Get<DCManagerBase>().GetDC(dcId);
        }

        public IDC FindDC(Guid dcId)
        {
            using (var container = sessionFactory.GetSessionContainer())
                return container.Get<DCManagerBase>().FindDC(dcId);
        }

        /// <summary>
        /// GetTotalCount and GetDCPortion pass straight through to the manager; start and count
        /// reach it unchanged.
        /// </summary>
        public int GetTotalCount()
        {
            using (var container = sessionFactory.GetSessionContainer())
                return container.Get<DCManagerBase>().GetTotalCount();
        }

        public IDC[] GetDCPortion(int start, int count)
        {
            using (var container = sessionFactory.GetSessionContainer())
                return container.Get<DCManagerBase>().GetDCPortion(start, count);
        }

        /// <summary>
        /// Looks up a single document, not a circulation, by its id.
        /// </summary>
        public IDocument FindDocumentById(Guid id)
        {
            using (var container = sessionFactory.GetSessionContainer())
                return container.Get<DCManagerBase>().FindDocument(id);
        }

        public IList<DC> FindDCs(IList<Guid> dcIds)
        {
            using (var container = sessionFactory.GetSessionContainer())
                return container.Get<DCManagerBase>().FindDCs(dcIds);
        }

        #endregion

        private readonly ISessionContainerFactory sessionFactory;
    }
}
