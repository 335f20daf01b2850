/*
 * Keeps named string values in a parameters table using raw SQL run through hibernateService.
 * FindValue returns the first value found for a name, or null. SaveValue first runs the same
 * select, then issues an insert when no row exists and an update when one does.
 */
using System.Collections;

using NHibernate;
using NHibernate.Loader.Custom;

using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class ParametersManager : IParametersManager
    {
        private readonly INHibernateService hibernateService;

        /// <summary>
        /// These must match the :paramName and :paramValue placeholders in the SQL. parameterValue
        /// is also the column alias read by the scalar return in FindValueInternal.
        /// </summary>
        private const string parameterName = "paramName";
        private const string parameterValue = "paramValue";

        /// <summary>
        /// No column list is given, so the name and value depend on the table's column order.
        /// </summary>
        private const string insert = "insert into parameters values (:paramName, :paramValue)";
        private const string update = "update parameters set paramValue = :paramValue where paramName = :paramName";
        private const string select = "select paramValue from parameters where paramName = :paramName";

        public ParametersManager(INHibernateService hibernateService)
        {
            this.hibernateService = hibernateService;
        }

        public string FindValue(string paramName)
        {
            IList paramValues = FindValueInternal(paramName);
            // The "as string" cast yields null for a non-string value, just as for a missing row.
            return paramValues.Count > 0 ? paramValues[0] as string : null;
        }

        public void SaveValue(string paramName, string paramValue)
        {
            // For example, the first SaveValue("x","1") finds no rows and inserts; a second call
            // finds a row and updates every row named "x".
            string query = FindValueInternal(paramName).Count == 0 ? insert : update;
            hibernateService.ExecuteSqlQuery(
                query,
                new[]
                    {
                        new QueryParameter(parameterName, paramName, NHibernateUtil.String),
                        new QueryParameter(parameterValue, paramValue, NHibernateUtil.String)
                    },
                new ScalarReturn[0]);
        }

        private IList FindValueInternal(string paramName)
        {
            return hibernateService.ExecuteSqlQuery(select, new[] {new QueryParameter(parameterName, paramName, NHibernateUtil.String)}, new[] {new ScalarReturn(NHibernateUtil.String, parameterValue)});
        }
    }
}
