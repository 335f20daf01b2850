/*
 * Declares the ION circulation manager on the FNS manager base. It creates a circulation from an
 * id, a request document, a time, an optional organization id and an account. It also changes
 * status and assigns inspections.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion
{
    public interface IFnsIonManager : IFnsManager<IFnsIonDC>
    {
        FnsIonDC Create(Guid id,
                        [NotNull] IDocumentProxy requestDocumentProxy,
                        DateTime creationTime,
                        Guid? orgId,
                        IAccount account);

        void ChangeStatus([NotNull] IFnsIonDC dc, FnsIonDCStatus status);

        void AssignInspections([NotNull] IFnsIonDC dc);
    }
}
