/*
 * States of a printed form: none, preparing, done, or one of four error kinds.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public enum PrintFormStatus
    {
        None,
        Preparing,
        Done,
        Error,
        UnsupportedGfvError
        , ResolveFailedError
        , NotFoundError
    }
}
