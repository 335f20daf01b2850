/*
 * Lists the match kinds None, Inn, Kpp and Okato, numbered zero to three.
 */
namespace TelnoVik.GARLENOR.Forms.Ndfl2 
{
    internal enum XMatch 
    {
        None = 0,
        Inn = 1,
        Kpp = 2,
        Okato = 3
    }
}
