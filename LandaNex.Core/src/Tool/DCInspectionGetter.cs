/*
 * Returns a document circulation's inspection, and never returns null. A null dc throws
 * ArgumentNullException; a dc that does not implement IOrganizationInspectionSubjectsProvider
 * throws ArgumentException naming its type; a missing inspection throws ApplicationException
 * naming the dc Id.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;


namespace TelnoVik.GARLENOR.LandaNex.Core.Tool {
    public class DCInspectionGetter : IDCInspectionGetter {
        public Inspection GetFor(IDC dc) {
            if(dc == null) {
                throw new ArgumentNullException("dc");
            }
            var provider = dc as IOrganizationInspectionSubjectsProvider;
            if(provider != null) {
                return CheckForNull(provider.Inspection, dc);
            }
            throw new ArgumentException(string.Format("Некорректный тип документооборота '{0}'", dc.GetType()));
        }

        private Inspection CheckForNull(Inspection inspection, IDC dc) {
            if(inspection == null) {
                throw new ApplicationException(string.Format("Не определена инспекция для документооборота '{0}'", dc.Id));
            }
            return inspection;
        }
    }
}
