/*
 * Inspection subtype reported with SubjectType "Togs"; it keeps its code in the inherited
 * SubjectId, adds a Field naming that member on StatInspection, and inherits IsFss and the rest of
 * Inspection's behaviour.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects
{
    public class StatInspection : Inspection
    {
        public StatInspection(string togsId) 
            : base(togsId)
        {
        }

        [OnlyForNHibernate]
        private StatInspection()
            : base(string.Empty)
        {
        }

        public override string SubjectType => "Togs";

        public static readonly Field TogsCodeField = new Field(typeof(StatInspection), nameof(SubjectId));
    }
}
