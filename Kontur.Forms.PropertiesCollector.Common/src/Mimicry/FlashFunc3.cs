/*
 * Declares the three-argument FlashFunc delegate, which returns a result.
 */
namespace Kontur.Forms.PropertiesCollector.Common.Mimicry
{
    public delegate TResult FlashFunc<in T1, in T2, in T3, out TResult>(T1 arg1, T2 arg2, T3 arg3);
}
