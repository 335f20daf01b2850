/*
 * Calls the check-task request again and again at mixed intervals while the returned task is still
 * executing. Polling stops once the advanced connection timeout, read as milliseconds, has
 * elapsed.
 */
using System;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.Repeaters;
using TelnoVik.GARLENOR.LandaNex.Tools.Repeaters.TimeIntervals;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestPackageJobPartials
{
	public class CheckTaskWoodpecker : ICheckTaskWoodpecker
	{
	    public CheckTaskWoodpecker(IConnectionSetting connectionSetting)
        {
            this.connectionSetting = connectionSetting;
        }

		public CheckTask Get(Func<CheckTask> requestCheckTask)
		{
			return Repeat.Method(requestCheckTask)
				.In(new MixedTimeIntervals())
				.While(task => task.IsExecuting)
				.StopAfter(TimeSpan.FromMilliseconds(connectionSetting.Advanced.Timeout))
				.Result;
		}

	    private readonly IConnectionSetting connectionSetting;
	}
}
