using System;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    /// <summary>
    /// Individual records batch (СЗВ-4-1, СЗВ-4-2) of format 7.
    /// </summary>
    [Serializable]
    public abstract class SZVDocument : PFRDocument
    {
        private readonly Szv4Data szv4Data;

        internal SZVDocument(Szv4Data szv4Data, CommonData commonData)
            : base(commonData)
        {
            this.szv4Data = szv4Data;
        }
    }
}
