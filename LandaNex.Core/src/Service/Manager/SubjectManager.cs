/*
 * Looks up subjects by their SubjectId string through IQueryManager. FindInspection creates and
 * saves a new Inspection when none exists for the id. Find passes SingleOrDefault a message for
 * the case of several matching rows, and Get turns a missing subject into an ApplicationException.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class SubjectManager : ISubjectManager
    {
        protected readonly INHibernateService hibernateService;

        protected readonly IQueryManager queryManager;

        public SubjectManager(INHibernateService hibernateService, IQueryManager queryManager)
        {
            if (hibernateService == null)
                throw new ArgumentNullException(nameof(hibernateService));
            if (queryManager == null)
                throw new ArgumentNullException(nameof(queryManager));

            this.hibernateService = hibernateService;
            this.queryManager = queryManager;
        }

        /// <summary>
        /// A null or empty id returns null without querying. Any other id returns the stored
        /// inspection or a newly created and saved one, so the result is non-null.
        /// </summary>
        public Inspection FindInspection(string inspectionId)
        {
            if (string.IsNullOrEmpty(inspectionId))
                return null;
            return Find<Inspection>(inspectionId) ?? CreateInspection(inspectionId);
        }

        /// <summary>
        /// The field is named by the string "SubjectId", so renaming that property needs this
        /// literal changed too. An absent subject yields null.
        /// </summary>
        protected TSubject Find<TSubject>(string subjectId)
            where TSubject : Subject
        {
            Type type = typeof(TSubject);
            SelectObjectListQuery selectObjectListQuery = new SelectObjectListQuery(type);
            DbExpression expression = DbExpression.FieldExpression(new Field(type, "SubjectId"), SqlOperator.Equal, subjectId);
            selectObjectListQuery.WhereExpression = expression;
            string tooManyInstancesMessage = "Субъектов типа \"" + type.Name + "\" c subjectId = \"" + subjectId + "\" в базе больше одного";
            return queryManager.SingleOrDefault<TSubject>(selectObjectListQuery, tooManyInstancesMessage);
        }

        protected void Save(object subject)
        {
            hibernateService.Save(subject);
        }

        /// <summary>
        /// Same lookup as Find, but a missing subject throws ApplicationException with the type
        /// name and id.
        /// </summary>
        [NotNull]
        protected TSubject Get<TSubject>(string subjectId)
            where TSubject : Subject
        {
            TSubject subject = Find<TSubject>(subjectId);
            if (subject == null)
                throw new ApplicationException("Не найден субъект типа \"" + typeof(TSubject).Name + "\" с subject = \"" + subjectId + "\"");
            return subject;
        }

        /// <summary>
        /// The new inspection is saved through hibernateService.Save before it is returned.
        /// </summary>
        private Inspection CreateInspection(string inspectionId)
        {
            Inspection inspection = new Inspection(inspectionId);
            Save(inspection);
            return inspection;
        }
    }
}
