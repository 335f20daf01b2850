/*
 * Finds a statistics inspection by its code and, when none exists, creates and saves a new one, so
 * GetOrCreateStatInspection always returns an inspection.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class StatSubjectManager : SubjectManager, IStatSubjectManager
    {
        public StatSubjectManager(INHibernateService hibernateService, IQueryManager queryManager)
            : base(hibernateService, queryManager)
        {
        }

        public StatInspection GetOrCreateStatInspection(string togs)
        {
            // The code is used as the lookup key in Find and as the constructor argument for a new
            // inspection.
            return Find<StatInspection>(togs) ?? CreateStatInspection(togs);
        }

        private StatInspection CreateStatInspection(string togs)
        {
            var statInspection = new StatInspection(togs);
            Save(statInspection);
            return statInspection;
        }
    }
}
