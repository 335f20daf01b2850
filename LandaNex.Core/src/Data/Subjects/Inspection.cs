using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects
{
    /// <summary>
    /// Agency inspection, identified by its code stored as SubjectId.
    /// </summary>
    public class Inspection : Subject
    {
        public Inspection(string inspectionId)
            : base(inspectionId)
        {
        }

        [OnlyForNHibernate]
        private Inspection()
            : base(string.Empty)
        {
        }

        public bool IsFss()
        {
            // Only the id "fss", in any letter case, counts as FSS.
            return "fss".EqualsIgnoreCase(SubjectId);
        }

        public override string SubjectType => "Inspection";

        public static readonly Field InspectionCodeField = new Field(typeof(Inspection), nameof(SubjectId));
    }
}
