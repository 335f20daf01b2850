namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    /// <summary>
    /// Data of a СЗВ-4 batch beyond the common data, filled by a format 7 reader and wrapped by
    /// SZVDocument. No part of it is read yet.
    /// </summary>
    internal class Szv4Data
    {
    }
}
