/*
 * Declares FlashFunc, a delegate taking one argument and returning a result.
 */
namespace Kontur.Forms.PropertiesCollector.Common.Mimicry
{
    public delegate TResult FlashFunc<in T, out TResult>(T arg);
}
