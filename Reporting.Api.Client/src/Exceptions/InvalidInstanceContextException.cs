/*
 * Exception whose message names the first missing part of an instance context, found by checks in
 * a fixed order.
 */
using System;
using Reporting.Api.Models.ClientModels;

namespace Reporting.Api.Client.Exceptions
{
	public class InvalidInstanceContextException : ReportingApiClientException
	{
		public InvalidInstanceContextException(InstanceContext instanceContext)
			: base(GetErrorMessage(instanceContext))
		{
		}

		/// <summary>
		/// Checks run from the outside in, so each later check can dereference safely; a null
		/// AppInstance, for example, returns before InstanceId is read.
		/// </summary>
		private static string GetErrorMessage(InstanceContext instanceContext)
		{
			if (instanceContext == null)
				return $"{nameof(InstanceContext)} is null";
			if (instanceContext.AppInstance == null)
				return $"{nameof(InstanceContext)}.{nameof(instanceContext.AppInstance)} is null";
			if (instanceContext.AppInstance.InstanceId == Guid.Empty)
				return $"{nameof(instanceContext.AppInstance.InstanceId)} is not set";
			if (instanceContext.AppInstance.ApplicationId == Guid.Empty)
				return $"{nameof(instanceContext.AppInstance.ApplicationId)} is not set";
			if (instanceContext.SystemInfo == null)
				return $"empty {nameof(instanceContext.SystemInfo)}";

			// Reached only when every check above passes.
			return "Unexpected validation scenario";
		}
	}
}
