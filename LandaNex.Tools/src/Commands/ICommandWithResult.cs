/*
 * Extends ICommand with a Result and the TextChanged and CancelLinkText string events; covariance
 * in TResult lets a derived-result command fit a base-typed reference.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Commands
{
	public interface ICommandWithResult<out TResult> : ICommand
	{
		event Action<string> TextChanged;
		event Action<string> CancelLinkText;

		TResult Result { get; }
	}
}
