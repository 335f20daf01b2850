/*
 * Accepts message strings one at a time through Write.
 */
namespace Kontur.MessageWriters
{
    public interface IMessageWriter
    {
        void Write(string message);
    }
}
