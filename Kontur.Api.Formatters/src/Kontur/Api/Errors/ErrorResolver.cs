/*
 * Maps exceptions to Error objects through factories registered per exception type. Register
 * stores a factory keyed by the exact type and replaces any earlier factory for that type. Resolve
 * looks up the thrown exception's type first, then each of its base types in turn.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace Kontur.Api.Errors
{
	public sealed class ErrorResolver : IErrorResolver
	{
		private readonly Dictionary<Type, Func<Exception, Error>> resolverMap;

		public ErrorResolver()
		{
			this.resolverMap = new Dictionary<Type, Func<Exception, Error>>();
		}

		public void Register<TException>(Urn id, HttpStatusCode statusCode) where TException : Exception
		{
			Register<TException>(id, statusCode, null);
		}

		public void Register<TException>(Urn id, HttpStatusCode statusCode, string message) where TException : Exception
		{
			var exceptionType = typeof(TException);
			// With a null message, the exception's own Message is used, and it is read when
			// Resolve runs, not at registration.
			this.resolverMap[exceptionType] =
				ex => new Error(
					id: id,
					statusCode: statusCode,
					message: message ?? ex.Message);
		}

		public void Register<TException>(Func<TException, Error> resolver) where TException : Exception
		{
			if (resolver == null)
			{
				throw new ArgumentNullException(nameof(resolver));
			}

			var exceptionType = typeof(TException);
			// The cast holds because Resolve picks this entry only for an exception of type
			// TException or a type derived from it.
			this.resolverMap[exceptionType] = ex => resolver((TException)ex);
		}

		public Error Resolve(Exception exception)
		{
			if (exception == null)
			{
				throw new ArgumentNullException(nameof(exception));
			}

			var exceptionType = exception.GetType();

			Func<Exception, Error> resolver;
			// For example, with only ArgumentException registered, an ArgumentNullException misses
			// on its own type and then matches on its base ArgumentException. Registering
			// Exception itself makes every exception resolve.
			while (!this.resolverMap.TryGetValue(exceptionType, out resolver))
			{
				var baseType = exceptionType.BaseType;
				if (baseType == null)
				{
					// This is reached after object, whose BaseType is null, so an unmatched
					// exception yields null instead of throwing.
					return null;
				}
				exceptionType = baseType;
			}

			return resolver(exception);
		}

		private void Register(Type exceptionType, Func<Exception, Error> resolver)
		{
			this.resolverMap[exceptionType] = resolver;
		}
	}
}
