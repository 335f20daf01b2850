/*
 * Runs a delegate on an object while holding that object's monitor lock, releasing the lock in
 * finally even when the delegate throws.
 */
using System;
using System.Threading;

namespace TelnoVik.GARLENOR.LandaNex.Tools;

public class ThreadSafeOperations
{
	public static void ObjectAction<T>(T obj, Action<T> objAction)
	{
		Monitor.Enter(obj);
		try
		{
			objAction(obj);
		}
		finally
		{
			Monitor.Exit(obj);
		}
	}

	public static T ObjectFunc<T>(T obj, Func<T, T> objFunc)
	{
		Monitor.Enter(obj);
		try
		{
			return objFunc(obj);
		}
		finally
		{
			Monitor.Exit(obj);
		}
	}
}
