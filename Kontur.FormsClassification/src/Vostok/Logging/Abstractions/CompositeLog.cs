/*
 * Adds nothing to SilentLog, so everything logged through it is discarded.
 */
namespace Vostok.Logging.Abstractions
{
    public class CompositeLog : SilentLog
    {
    }
}
