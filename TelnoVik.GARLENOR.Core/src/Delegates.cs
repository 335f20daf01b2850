/*
 * Declares generic Func and Action delegates with up to three arguments. Unlike System.Func, these
 * Func delegates list the result type first among their type parameters.
 */
namespace TelnoVik.GARLENOR.Core
{
    public delegate TResult Func<TResult>();

    public delegate TResult Func<TResult, TArg>(TArg arg);

    public delegate TResult Func<TResult, TArg1, TArg2>(TArg1 arg1, TArg2 arg2);

    public delegate TResult Func<TResult, TArg1, TArg2, TArg3>(TArg1 arg1, TArg2 arg2, TArg3 arg3);

    public delegate void Action();

    public delegate void Action<TArg>(TArg arg);

    public delegate void Action<TArg1, TArg2>(TArg1 arg1, TArg2 arg2);

    public delegate void Action<TArg1, TArg2, TArg3>(TArg1 arg1, TArg2 arg2, TArg3 arg3);
}
