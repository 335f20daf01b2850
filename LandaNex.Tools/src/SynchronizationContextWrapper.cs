/*
 * Adapts a SynchronizationContext to ISynchronizationContext for MethodInvoker delegates. Send
 * runs the action synchronously on the context and rethrows whatever the action threw as the
 * caller's own exception. Post queues it without waiting and without any exception handling.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Tools;

/// <summary>
/// Wrapper не преобразовывает exceptions из async!
/// </summary>
[InstanceIsThreadSafe]
public class SynchronizationContextWrapper : ISynchronizationContext
{
	public SynchronizationContextWrapper([NotNull] SynchronizationContext context)
	{
		if(context == null)
			throw new ArgumentNullException(nameof(context));
		this.context = context;
	}

	public void Send([NotNull] MethodInvoker action)
	{
		if(action == null)
			throw new ArgumentNullException(nameof(action));
		try
		{
			// Wrapping the action's exception in a private type lets the catch below tell it apart
			// from exceptions raised by the context itself, which pass through unchanged.
			context.Send(state => CallMethodInvoker(action), null);
		}
		catch(ExceptionWrapper e)
		{
			var savedInner = e.SavedInnerException;
			// This non-public Exception method marks the inner exception so that the throw on the
			// next line keeps its original stack trace rather than replacing it.
			typeof(Exception).GetMethod("InternalPreserveStackTrace", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(savedInner, null);
			throw savedInner;
		}
	}

	public void Post([NotNull] MethodInvoker action)
	{
		context.Post(state => action(), null);
	}

	private static void CallMethodInvoker(MethodInvoker action)
	{
		try
		{
			action();
		}
		catch(Exception e)
		{
			throw new ExceptionWrapper(e);
		}
	}

	private class ExceptionWrapper : Exception
	{
		public ExceptionWrapper(Exception inner)
		{
			SavedInnerException = inner;
		}

		public Exception SavedInnerException { get; private set; }
	}

	[NotNull]
	private readonly SynchronizationContext context;
}
