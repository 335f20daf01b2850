/*
 * Lists the docflow kinds a file can be classified as. Unknown is 0, which is the value of an
 * unset field.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Adding
{
    public enum PossibleDCType
    {
        Unknown = 0,

        Fns = 1,
        Pfr = 2,
        Fss = 3,
        Stat = 4,
        Ion = 5,
        Fns534Submission = 6,
        Sfr = 7,
    }
}
